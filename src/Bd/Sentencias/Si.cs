/*
 * Emits an if statement, with or without an else branch, using labels and conditional branches so
 * only the chosen branch runs.
 */
using Dalrazo.B2B.HtmlHelpers.Bd.Expresiones;
using System.Reflection.Emit;

namespace Dalrazo.B2B.HtmlHelpers.Bd.Sentencias
{
    internal class Si : ISentencia
    {
        private IExpresion condicion;
        private ISentencia entonces;
        private ISentencia sino;

        public Si(IExpresion p_condicion, ISentencia p_entonces, ISentencia p_sino)
        {
            condicion = p_condicion;
            entonces = p_entonces;
            sino = p_sino;
        }

        public void Generar(ILGenerator p_codigo)
        {
            // A null sino selects the shorter form, with one label and no unconditional jump.
            if (sino == null)
            {
                // SI CONDICION
                // ENTONCES CUERPO;
                Label l_label = p_codigo.DefineLabel();

                condicion.Obtener(p_codigo);
                // Brfalse jumps past the body when the condition leaves false, zero or null on the
                // stack.
                p_codigo.Emit(OpCodes.Brfalse, l_label);
                entonces.Generar(p_codigo);

                p_codigo.MarkLabel(l_label);
            }
            else
            {
                // SI CONDICION
                // ENTONCES CUERPO;
                // SINO ALTERNATIVO;
                Label l_label_sino = p_codigo.DefineLabel();
                Label l_label_fin = p_codigo.DefineLabel();

                condicion.Obtener(p_codigo);
                p_codigo.Emit(OpCodes.Brfalse, l_label_sino);
                entonces.Generar(p_codigo);
                // Without this jump, a true condition would run the then branch and fall through
                // into the else branch.
                p_codigo.Emit(OpCodes.Br, l_label_fin);

                p_codigo.MarkLabel(l_label_sino);
                sino.Generar(p_codigo);

                p_codigo.MarkLabel(l_label_fin);
            }
        }
    }
}

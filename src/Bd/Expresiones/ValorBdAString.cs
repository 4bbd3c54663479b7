/*
 * Emits IL that reads a database value as a string: it yields null for DBNull.Value and for a null
 * or empty string, and the value itself otherwise.
 */
using System;
using System.Reflection.Emit;

namespace Dalrazo.B2B.HtmlHelpers.Bd.Expresiones
{
    internal class ValorBdAString : IExpresion
    {
        private IExpresion valor;

        public System.Type Tipo
        {
            get { return typeof(string); }
        }

        public ValorBdAString(IExpresion p_valor)
        {
            this.valor = p_valor;
        }

        public void Obtener(ILGenerator p_codigo)
        {
            Label etiquetaNulo = p_codigo.DefineLabel();
            Label etiquetaFin = p_codigo.DefineLabel();

            // The source is emitted three times, once for each test and once for the result, so it
            // can be evaluated up to three times.
            valor.Obtener(p_codigo);
            p_codigo.Emit(OpCodes.Ldsfld, typeof(DBNull).GetField("Value"));
            p_codigo.Emit(OpCodes.Ceq);
            p_codigo.Emit(OpCodes.Brtrue, etiquetaNulo);

            valor.Obtener(p_codigo);
            // Example: DBNull gives null, "" gives null and "abc" gives "abc";
            // IsNullOrEmpty(string) runs on the source exactly as emitted.
            p_codigo.Emit(OpCodes.Call, typeof(string).GetMethod("IsNullOrEmpty", new[] { typeof(string) }));
            p_codigo.Emit(OpCodes.Brtrue, etiquetaNulo);

            valor.Obtener(p_codigo);
            p_codigo.Emit(OpCodes.Br, etiquetaFin);
            p_codigo.MarkLabel(etiquetaNulo);
            p_codigo.Emit(OpCodes.Ldnull);
            p_codigo.MarkLabel(etiquetaFin);
        }
    }
}

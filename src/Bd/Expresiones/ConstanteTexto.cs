/*
 * Pushes a fixed string onto the evaluation stack when its code is generated, so it can stand
 * wherever a string expression is needed.
 */
using System.Reflection.Emit;

namespace Dalrazo.B2B.HtmlHelpers.Bd.Expresiones
{
    internal class ConstanteTexto : IExpresion
    {
        private string valor;

        public System.Type Tipo
        {
            get { return typeof(string); }
        }

        public ConstanteTexto(string p_valor)
        {
            this.valor = p_valor;
        }

        public void Obtener(ILGenerator p_codigo)
        {
            // A null value is emitted as ldnull instead of a string literal.
            if (valor == null)
                p_codigo.Emit(OpCodes.Ldnull);
            else
                p_codigo.Emit(OpCodes.Ldstr, valor);
        }
    }
}

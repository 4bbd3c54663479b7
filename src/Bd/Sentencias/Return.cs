/*
 * Emits a return, first pushing the value expression when one is given.
 */
using Dalrazo.B2B.HtmlHelpers.Bd.Expresiones;
using System.Reflection.Emit;

namespace Dalrazo.B2B.HtmlHelpers.Bd.Sentencias
{
    internal class Return : ISentencia
    {
        private IExpresion valor;

        public Return(IExpresion p_valor)
        {
            valor = p_valor;
        }

        public void Generar(ILGenerator p_codigo)
        {
            // With no value only ret is emitted, as a void method needs.
            if (valor != null) valor.Obtener(p_codigo);
            p_codigo.Emit(OpCodes.Ret);
        }
    }
}

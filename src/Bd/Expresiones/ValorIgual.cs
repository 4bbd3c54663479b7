/*
 * Pushes both operands and compares them with Ceq, leaving 1 when they are equal and 0 otherwise,
 * which is why Tipo is int.
 */
using System;
using System.Reflection.Emit;

namespace Dalrazo.B2B.HtmlHelpers.Bd.Expresiones
{
    internal class ValorIgual : IExpresion
    {
        private IExpresion primero;
        private IExpresion segundo;

        public System.Type Tipo
        {
            get { return typeof(int); }
        }

        public ValorIgual(IExpresion p_primero, IExpresion p_segundo)
        {
            this.primero = p_primero;
            this.segundo = p_segundo;
        }

        public void Obtener(ILGenerator p_codigo)
        {
            // Both operands must have compatible stack types for Ceq, such as two ints or two
            // references.
            primero.Obtener(p_codigo);
            segundo.Obtener(p_codigo);
            p_codigo.Emit(OpCodes.Ceq);
        }
    }
}

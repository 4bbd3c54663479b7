/*
 * Emits the wrapped expression and boxes it using that expression's own Tipo, leaving an object
 * reference.
 */
using System;
using System.Reflection.Emit;

namespace Dalrazo.B2B.HtmlHelpers.Bd.Expresiones
{
    internal class ValorBoxing : IExpresion
    {
        private IExpresion enlace;

        public System.Type Tipo
        {
            get { return typeof(object); }
        }

        public ValorBoxing(IExpresion p_enlace)
        {
            this.enlace = p_enlace;
        }

        public void Obtener(ILGenerator p_codigo)
        {
            enlace.Obtener(p_codigo);
            // Box on a reference type leaves the reference unchanged, so the value is unaffected
            // when the wrapped expression is already a reference.
            p_codigo.Emit(OpCodes.Box, enlace.Tipo);
        }
    }
}

/*
 * Pushes a null reference with Ldnull; its type is reported as object so it can stand for any
 * reference value.
 */
using System;
using System.Reflection.Emit;

namespace Dalrazo.B2B.HtmlHelpers.Bd.Expresiones
{
    internal class Nulo : IExpresion
    {
        public System.Type Tipo
        {
            get { return typeof(object); }
        }

        public void Obtener(ILGenerator p_codigo)
        {
            p_codigo.Emit(OpCodes.Ldnull);
        }
    }
}

/*
 * Emits each argument and then Newobj on the Constructor's builder, leaving the new object on the
 * stack; Tipo is the constructor's Resultado.
 */
using System;
using System.Reflection.Emit;

namespace Dalrazo.B2B.HtmlHelpers.Bd.Expresiones
{
    internal class ValorInstanciaConstructor : IExpresion
    {
        private IExpresion[] parametros;
        private Constructor constructor;

        public System.Type Tipo
        {
            get { return constructor.Resultado; }
        }

        public ValorInstanciaConstructor(IExpresion[] p_parametros, Constructor p_constructor)
        {
            this.parametros = p_parametros;
            this.constructor = p_constructor;
        }

        public void Obtener(ILGenerator p_codigo)
        {
            // Arguments are pushed left to right, which must match the constructor's parameter
            // order.
            foreach (var parametro in parametros)
                parametro.Obtener(p_codigo);

            p_codigo.Emit(OpCodes.Newobj, constructor.builder);
        }
    }
}

/*
 * Calls a reflected method in IL: it pushes the target if there is one, then each argument in
 * order, and leaves the return value, if any, on the stack; Tipo is the method's return type.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace Dalrazo.B2B.HtmlHelpers.Bd.Expresiones
{
    internal class ValorLlamada : IExpresion
    {
        private IExpresion enlace;
        private IExpresion[] parametros;
        private MethodInfo metodo;

        public System.Type Tipo
        {
            get { return metodo.ReturnType; }
        }

        public ValorLlamada(IExpresion p_enlace, IExpresion[] p_parametros, MethodInfo p_metodo)
        {
            // Both parametros and metodo are checked here so Obtener can use them without null
            // tests; an empty argument array is accepted.
            if (p_parametros == null)
                throw new System.ArgumentNullException("p_parametros");

            if (p_metodo == null)
                throw new System.ArgumentNullException("p_metodo");

            this.enlace = p_enlace;
            this.parametros = p_parametros;
            this.metodo = p_metodo;
        }

        public void Obtener(ILGenerator p_codigo)
        {
            if (p_codigo == null)
                throw new System.ArgumentNullException("p_codigo");

            // A null enlace pushes no instance, as for a static call.
            if (enlace != null)
                enlace.Obtener(p_codigo);

            foreach (var parametro in parametros)
                parametro.Obtener(p_codigo);

            // Virtual methods use Callvirt so overrides are dispatched and a null target throws
            // NullReferenceException; all other methods use Call.
            if (metodo.IsVirtual)
                p_codigo.Emit(OpCodes.Callvirt, metodo);
            else
                p_codigo.Emit(OpCodes.Call, metodo);
        }
    }
}

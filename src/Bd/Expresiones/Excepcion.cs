/*
 * Keeps a value of a given type in an IL local: Inicializar declares the local and pops the value
 * already on the stack into it, and Obtener then reloads it as often as needed.
 */
using System;
using System.Reflection.Emit;

namespace Dalrazo.B2B.HtmlHelpers.Bd.Expresiones
{
    internal class Excepcion : IExpresion
    {
        private LocalBuilder builder;

        public System.Type Tipo
        {
            get;
            private set;
        }

        public Excepcion(System.Type p_tipo)
        {
            this.Tipo = p_tipo;
        }

        public void Obtener(ILGenerator p_codigo)
        {
            // Calling Obtener before Inicializar throws, because no local exists yet.
            if (builder == null)
                throw new System.InvalidOperationException();

            p_codigo.Emit(OpCodes.Ldloc, builder);
        }

        public void Inicializar(ILGenerator p_codigo)
        {
            // A second Inicializar throws, so each instance owns exactly one local.
            if (builder != null)
                throw new System.InvalidOperationException();

            builder = p_codigo.DeclareLocal(this.Tipo);

            p_codigo.Emit(OpCodes.Stloc, builder);
        }
    }
}

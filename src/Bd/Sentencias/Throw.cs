/*
 * Emits code that creates and throws a new instance of the stored exception type.
 */
using System;
using System.Reflection.Emit;

namespace Dalrazo.B2B.HtmlHelpers.Bd.Sentencias
{
    internal class Throw : ISentencia
    {
        private Type excepcion;

        public Throw(Type p_excepcion)
        {
            excepcion = p_excepcion;
        }

        public void Generar(ILGenerator p_codigo)
        {
			// ThrowException needs an Exception-derived type with a parameterless constructor.
			p_codigo.ThrowException(excepcion);
        }
    }
}

/*
 * The instance being generated, as an expression. Its value and its address are both argument 0,
 * since for a reference type the reference itself serves as the address.
 */
using System.Reflection.Emit;

namespace Dalrazo.B2B.HtmlHelpers.Bd.Expresiones
{
    /// <summary>
    /// Parámetro this (argumento 0) del tipo que se está generando.
    /// </summary>
    internal class This : IDireccionable
    {
        public System.Type Tipo
        {
            get;
            private set;
        }

        public This(System.Type p_tipo)
        {
            this.Tipo = p_tipo;
        }

        public void Obtener(ILGenerator p_codigo)
        {
            p_codigo.Emit(OpCodes.Ldarg_0);
        }

        public void ObtenerDireccion(ILGenerator p_codigo)
        {
            p_codigo.Emit(OpCodes.Ldarg_0);
        }
    }
}

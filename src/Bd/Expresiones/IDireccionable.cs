using System.Reflection.Emit;

namespace Dalrazo.B2B.HtmlHelpers.Bd.Expresiones
{
    /// <summary>
    /// Expresión de la que también puede obtenerse su dirección.
    /// </summary>
    internal interface IDireccionable : IExpresion
    {
        /// <summary>
        /// Genera el código que deja en la pila la dirección del valor (o la referencia al objeto
        /// si es de un tipo referencia).
        /// </summary>
        /// <param name="p_codigo">
        /// Generador de código.
        /// </param>
        void ObtenerDireccion(ILGenerator p_codigo);
    }
}

using System;

namespace Dalrazo.B2B.HtmlHelpers
{
    /// <summary>
    /// Establece el nombre con el que se invoca al procedimiento almacenado.
    /// </summary>
    [AttributeUsage(AttributeTargets.Delegate, Inherited = false, AllowMultiple = false)]
    public sealed class NombreAttribute : Attribute
    {
        /// <summary>
        /// Obtiene el nombre para invocar al procedimiento almacenado.
        /// </summary>
        public string Nombre { get; private set; }
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="NombreAttribute"/>.
        /// </summary>
        /// <param name="p_nombre">Nombre con el que invocar al procedimiento almacenado.</param>
        public NombreAttribute(string p_nombre)
        {
            Nombre = p_nombre;
        }
    }
}

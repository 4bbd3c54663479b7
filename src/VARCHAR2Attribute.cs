using System;

namespace Dalrazo.B2B.HtmlHelpers
{
    /// <summary>
    /// Establece la longitud máxima del tipo de datos VARCHAR2 utilizado como parámetro o valor devuelto por un procedimiento almacenado.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue, Inherited = false, AllowMultiple = false)]
    public sealed class VARCHAR2Attribute : SizeAttribute
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="VARCHAR2Attribute"/> con la longitud máxima establecida a 32768.
        /// </summary>
        public VARCHAR2Attribute()
            : base(32768)
        {
        }
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="VARCHAR2Attribute"/> con la longitud máxima indicada en el parámetro <paramref name="p_longitud"/>.
        /// </summary>
        /// <param name="p_longitud">Longitud máxima del tipo de datos VARCHAR2 utilizado como parámetro o valor devuelto por un procedimiento almacenado.</param>
        public VARCHAR2Attribute(int p_longitud)
            : base(p_longitud)
        {
        }
    }
}

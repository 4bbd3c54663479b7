using System;

namespace Dalrazo.B2B.HtmlHelpers
{
    /// <summary>
    /// Establece la longitud máxima del tipo de datos de un parámetro o del valor devuelto por un procedimiento almacenado.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue, Inherited = false, AllowMultiple = false)]
    public class SizeAttribute : Attribute
    {
        /// <summary>
        /// Obtiene la longitud máxima del elemento actual.
        /// </summary>
        public int StringLength { get; private set; }
        /// <summary>
        /// Obtiene la precisión del elemento actual. La precisión puede definirse como el número máximo de dígitos que se utilizan para representar el elemento actual.
        /// </summary>
        public byte NumericPrecision { get; private set; }
        /// <summary>
        /// Obtiene la escala del elemento actual. La escala puede definirse como el número máximo de dígitos a la derecha de la coma.
        /// </summary>
        public byte NumericScale { get; private set; }
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="SizeAttribute"/> con la longitud máxima indicada en el parámetro <paramref name="stringLength"/>.
        /// </summary>
        /// <param name="stringLength">Longitud máxima del tipo de datos de un parámetro o del valor devuelto por un procedimiento almacenado.</param>
        public SizeAttribute(int stringLength)
        {
            StringLength = stringLength;
        }
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="SizeAttribute"/> con la longitud máxima indicada en el parámetro <paramref name="numericPrecision"/> y la
        /// escala indicada en el parámetro <paramref name="numericScale"/>.
        /// </summary>
        /// <param name="numericPrecision">Precisión del tipo de datos de un parámetro o del valor devuelto por un procedimiento almacenado.</param>
        /// <param name="numericScale">Escala del tipo de datos de un parámetro o del valor devuelto por un procedimiento almacenado.</param>
        public SizeAttribute(byte numericPrecision, byte numericScale)
        {
            NumericPrecision = numericPrecision;
            NumericScale = numericScale;
        }

    }
}

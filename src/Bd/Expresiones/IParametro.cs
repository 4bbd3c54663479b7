namespace Dalrazo.B2B.HtmlHelpers.Bd.Expresiones
{
    /// <summary>
    /// Parámetro del método que se está generando.
    /// </summary>
    internal interface IParametro : IDireccionable, IAsignable
    {
        /// <summary>
        /// Nombre del parámetro.
        /// </summary>
        string Nombre { get; }

        /// <summary>
        /// Dirección del parámetro.
        /// </summary>
        Direccion Direccion { get; }

        /// <summary>
        /// Indica si el parámetro es sólo de entrada.
        /// </summary>
        bool DeEntrada { get; }

        /// <summary>
        /// Indica si el parámetro es sólo de salida.
        /// </summary>
        bool DeSalida { get; }

        /// <summary>
        /// Indica si el parámetro es de entrada y salida (por referencia).
        /// </summary>
        bool DeEntradaSalida { get; }
    }
}

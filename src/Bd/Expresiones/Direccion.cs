namespace Dalrazo.B2B.HtmlHelpers.Bd.Expresiones
{
    /// <summary>
    /// Dirección de un parámetro.
    /// </summary>
    internal enum Direccion
    {
        Entrada,
        Salida,
        Referencia
    }
}

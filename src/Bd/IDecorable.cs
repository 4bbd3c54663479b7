namespace Dalrazo.B2B.HtmlHelpers.Bd
{
    /// <summary>
    /// Elemento (método, parámetro, campo...) del que pueden obtenerse sus atributos.
    /// </summary>
    internal interface IDecorable {

        /// <summary>
        /// Busca el atributo de la clase especificada que exista sobre este elemento.
        /// </summary>
        /// <typeparam name="T">
        /// Tipo del atributo buscado.
        /// </typeparam>
        /// <returns>
        /// Instancia del atributo buscado, o nulo si no existe.
        /// </returns>
        T ObtenerAtributo<T>();
    }
}

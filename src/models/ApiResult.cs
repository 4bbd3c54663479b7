namespace Dalrazo.b2b.models
{
    /// <summary>
    /// Respuesta de la web API del B2B.
    /// </summary>
    public class ApiResult
    {
        /// <summary>
        /// Indica si la petición se atendió.
        /// </summary>
        public bool OK { get; set; }

        /// <summary>
        /// Objeto devuelto (el identificador de sesión, los items del menú...).
        /// </summary>
        public object Objeto { get; set; }
    }
}

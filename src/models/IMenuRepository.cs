namespace Dalrazo.b2b.models
{
    /// <summary>
    /// Acceso al menú que sirve la web API del B2B.
    /// </summary>
    public interface IMenuRepository
    {
        /// <summary>
        /// Inicia sesión en la web API con la llave indicada.
        /// </summary>
        /// <param name="url">Dirección de inicio de sesión.</param>
        /// <param name="llave">Llave de acceso (<c>=usuario/password@bd</c>).</param>
        /// <returns>Identificador de la sesión, vacío si se rechaza.</returns>
        string obtenerSid(string url, string llave);

        /// <summary>
        /// Obtiene el menú de la petición indicada.
        /// </summary>
        /// <param name="url">Dirección del menú.</param>
        /// <param name="sid">Identificador de la sesión.</param>
        /// <param name="peticion">Grupo, empresa y usuario del menú.</param>
        /// <returns>Respuesta de la web API; su objeto son los items del menú.</returns>
        ApiResult obtenerMenu(string url, string sid, Menu_Peticion peticion);
    }
}

using System.Data;
using Dalrazo.B2B.HtmlHelpers;

namespace Dalrazo.b2b.models
{
    /// <summary>
    /// Llamadas al paquete PL/SQL PARAM_PKG (parámetros de la aplicación).
    /// </summary>
    public static class Param_pkg
    {
        [Nombre("PARAM_PKG.DAME_PARAM")]
        [return: VARCHAR2(4000)]
        private delegate string _DAME_PARAM(IDbTransaction p_transaccion, [VARCHAR2(30)] string p_nombre);

        /// <summary>
        /// Obtiene el valor de un parámetro.
        /// </summary>
        public static string DAME_PARAM(IDbTransaction p_transaccion, string p_nombre)
        {
            return Funcion.Crear<_DAME_PARAM>(p_transaccion.Connection)(p_transaccion, p_nombre);
        }
    }
}

using System.Data;
using Dalrazo.B2B.HtmlHelpers;

namespace Dalrazo.b2b.models
{
    /// <summary>
    /// Llamadas al paquete PL/SQL CS_B2B_USMENU_PKG (menú de los usuarios del B2B).
    /// </summary>
    public static class Cs_b2b_usmenu_pkg
    {
        [Nombre("CS_B2B_USMENU_PKG.LOGO_OBTENER")]
        [return: VARCHAR2(4000)]
        private delegate string _LOGO_OBTENER(IDbTransaction p_transaccion, [VARCHAR2(10)] string p_empgrupo_cod, [VARCHAR2(10)] string p_emp_cod, [VARCHAR2(30)] string p_usrnom_cod);

        [Nombre("CS_B2B_USMENU_PKG.USMENU_REGEN_SIEMPRE_SN")]
        [return: VARCHAR2(1)]
        private delegate string _USMENU_REGEN_SIEMPRE_SN(IDbTransaction p_transaccion, [VARCHAR2(10)] string p_empgrupo_cod, [VARCHAR2(10)] string p_emp_cod, [VARCHAR2(30)] string p_usrnom_cod);

        /// <summary>
        /// Obtiene la ruta del fichero con el logo del menú del usuario.
        /// </summary>
        public static string LOGO_OBTENER(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_usrnom_cod)
        {
            return Funcion.Crear<_LOGO_OBTENER>(p_transaccion.Connection)(p_transaccion, p_empgrupo_cod, p_emp_cod, p_usrnom_cod);
        }

        /// <summary>
        /// Indica ("S" o "N") si el menú del usuario debe regenerarse siempre.
        /// </summary>
        public static string USMENU_REGEN_SIEMPRE_SN(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_usrnom_cod)
        {
            return Funcion.Crear<_USMENU_REGEN_SIEMPRE_SN>(p_transaccion.Connection)(p_transaccion, p_empgrupo_cod, p_emp_cod, p_usrnom_cod);
        }
    }
}

/*
 * Exposes SPTRADDATOS_PKG.DAME_TRADUC_CAMPO as a static method: a private delegate describes the
 * call, and the public method builds a callable for it from the transaction's connection and
 * invokes it.
 */
using System.Data;
using Dalrazo.B2B.HtmlHelpers;

namespace Dalrazo.b2b.models
{
    /// <summary>
    /// Llamadas al paquete PL/SQL SPTRADDATOS_PKG (traducción de los datos).
    /// </summary>
    public static class Sptraddatos_pkg
    {
        /// <summary>
        /// The delegate fixes the argument order: table, column, code, a one-character flag, then
        /// ten keys. Its attributes give each string's VARCHAR2 size.
        /// </summary>
        [Nombre("SPTRADDATOS_PKG.DAME_TRADUC_CAMPO")]
        [return: VARCHAR2(4000)]
        private delegate string _DAME_TRADUC_CAMPO(IDbTransaction p_transaccion, [VARCHAR2(30)] string p_nom_tabla, [VARCHAR2(30)] string p_nom_columna, [VARCHAR2(4000)] string p_cod, [VARCHAR2(1)] string p_traduc_sn, [VARCHAR2(4000)] string p_clave1, [VARCHAR2(4000)] string p_clave2, [VARCHAR2(4000)] string p_clave3, [VARCHAR2(4000)] string p_clave4, [VARCHAR2(4000)] string p_clave5, [VARCHAR2(4000)] string p_clave6, [VARCHAR2(4000)] string p_clave7, [VARCHAR2(4000)] string p_clave8, [VARCHAR2(4000)] string p_clave9, [VARCHAR2(4000)] string p_clave10);

        /// <summary>
        /// Obtiene la traducción del campo de una tabla para el registro de las claves indicadas.
        /// </summary>
        public static string DAME_TRADUC_CAMPO(IDbTransaction p_transaccion, string p_nom_tabla, string p_nom_columna, string p_cod, string p_traduc_sn, string p_clave1, string p_clave2, string p_clave3, string p_clave4, string p_clave5, string p_clave6, string p_clave7, string p_clave8, string p_clave9, string p_clave10)
        {
            // p_transaccion must not be null, since its Connection is read first. All fifteen
            // arguments are forwarded unchanged and in the delegate's order.
            return Funcion.Crear<_DAME_TRADUC_CAMPO>(p_transaccion.Connection)(p_transaccion, p_nom_tabla, p_nom_columna, p_cod, p_traduc_sn, p_clave1, p_clave2, p_clave3, p_clave4, p_clave5, p_clave6, p_clave7, p_clave8, p_clave9, p_clave10);
        }
    }
}

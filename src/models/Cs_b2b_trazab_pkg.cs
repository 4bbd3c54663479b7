using System.Collections.Generic;
using System.Data;
using Dalrazo.B2B.HtmlHelpers;

namespace Dalrazo.b2b.models
{
    /// <summary>
    /// Llamadas al paquete PL/SQL CS_B2B_TRAZAB_PKG (trazabilidad de los documentos).
    /// </summary>
    public static class Cs_b2b_trazab_pkg
    {
        /// <summary>
        /// Fila de la trazabilidad: la oferta, el pedido, el albarán y la factura relacionados.
        /// </summary>
        public interface ILISTA_TRAZABILIDAD
        {
            string GGOFETIP_COD { get; }
            decimal? N_OFE { get; }
            string GGPEDTIP_COD { get; }
            decimal? N_PEDIDO { get; }
            string GGALBTIP_COD { get; }
            decimal? N_ALBARAN { get; }
            string FACTUTIPO_COD { get; }
            decimal? N_FACTURA { get; }
        }

        [Nombre("CS_B2B_TRAZAB_PKG.LISTA_TRAZABILIDAD")]
        private delegate IEnumerable<ILISTA_TRAZABILIDAD> _LISTA_TRAZABILIDAD(IDbTransaction p_transaccion, [VARCHAR2(10)] string p_empgrupo_cod, [VARCHAR2(10)] string p_emp_cod, [VARCHAR2(1)] string p_tip_vc, [VARCHAR2(10)] string p_ggxxxtip_cod, [NUMBER] int? p_n_docum, [VARCHAR2(3)] string p_tipo_docum);

        /// <summary>
        /// Obtiene la trazabilidad de un documento.
        /// </summary>
        public static IEnumerable<ILISTA_TRAZABILIDAD> LISTA_TRAZABILIDAD(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_tip_vc, string p_ggxxxtip_cod, int? p_n_docum, string p_tipo_docum)
        {
            return Funcion.Crear<_LISTA_TRAZABILIDAD>(p_transaccion.Connection)(p_transaccion, p_empgrupo_cod, p_emp_cod, p_tip_vc, p_ggxxxtip_cod, p_n_docum, p_tipo_docum);
        }
    }
}

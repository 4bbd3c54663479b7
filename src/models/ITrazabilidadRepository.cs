using System.Collections.Generic;

namespace Dalrazo.b2b.models
{
    /// <summary>
    /// Acceso a la trazabilidad de los documentos.
    /// </summary>
    public interface ITrazabilidadRepository
    {
        /// <summary>
        /// Obtiene la trazabilidad (ofertas, pedidos, albaranes y facturas relacionados) de un documento.
        /// </summary>
        /// <param name="grupo">Grupo de empresas.</param>
        /// <param name="empresa">Empresa.</param>
        /// <param name="tipVC">Tipo de venta o compra.</param>
        /// <param name="ggxxxtipCod">Código de la tabla actual.</param>
        /// <param name="nDocum">Número del documento.</param>
        /// <param name="tipoDocum">Tipo de documento (OFE, PED, ALB ó FAC).</param>
        List<Cs_b2b_trazab_pkg.ILISTA_TRAZABILIDAD> getTrazabilidad(string grupo, string empresa, string tipVC, string ggxxxtipCod, int? nDocum, string tipoDocum);
    }
}

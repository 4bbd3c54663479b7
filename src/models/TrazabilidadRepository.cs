/*
 * Reads a document's traceability rows from CS_B2B_TRAZAB_PKG.LISTA_TRAZABILIDAD over the
 * connection it is given, passing its six filters straight through.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dalrazo.B2B.HtmlHelpers;

namespace Dalrazo.b2b.models
{
    /// <summary>
    /// Lee la trazabilidad de los documentos del paquete CS_B2B_TRAZAB_PKG.
    /// </summary>
    public class TrazabilidadRepository : ITrazabilidadRepository
    {
        private readonly IDbConnection gConexion;

        public TrazabilidadRepository(IDbConnection pConexion)
        {
            gConexion = pConexion;
        }

        public List<Cs_b2b_trazab_pkg.ILISTA_TRAZABILIDAD> getTrazabilidad(string grupo, string empresa, string tipVC, string ggxxxtipCod, int? nDocum, string tipoDocum)
        {
            // ToList runs inside the callback, so all rows are read while the callback that
            // received p_tran is still running.
            return gConexion.Ejecutar(p_tran => Cs_b2b_trazab_pkg.LISTA_TRAZABILIDAD(p_tran, grupo, empresa, tipVC, ggxxxtipCod, nDocum, tipoDocum).ToList());
        }
    }
}

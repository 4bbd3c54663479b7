using System.Data;

namespace Dalrazo.B2B.HtmlHelpers.Bd.Expresiones
{
    /// <summary>
    /// Transacción (<see cref="IDbTransaction"/>) que es el argumento 0 de todo delegado generado.
    /// </summary>
    internal class ParametroTransaccion : Parametro
    {
        public ParametroTransaccion()
            : base(0, "p_transaccion", typeof(IDbTransaction), Direccion.Entrada, null)
        {
        }
    }
}

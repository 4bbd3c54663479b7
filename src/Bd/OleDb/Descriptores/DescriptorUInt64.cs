/*
 * Maps a non-nullable UInt64. Reading calls Convert.ToUInt64 with the database value, writing
 * boxes the field, and parameters are set up as numeric with DbType.UInt64.
 */
using Dalrazo.B2B.HtmlHelpers.Bd.Expresiones;
using System;

namespace Dalrazo.B2B.HtmlHelpers.Bd.OleDb.Descriptores
{
    internal class DescriptorUInt64 : IDescriptorTipo
    {
        public Type Tipo
        {
            get { return typeof(UInt64); }
        }

        public Expresiones.IExpresion ComoValorNet(IExpresion p_valorBd)
        {
            // The ToUInt64 overload is chosen by the argument's Tipo; if none matches, the
            // ValorLlamada constructor throws.
            return Expresion.Llamada("ToUInt64", typeof (Convert), p_valorBd);
        }

        public Expresiones.IExpresion ComoValorBd(IDireccionable p_valor)
        {
            return new ValorBoxing(p_valor);
        }

        public Sentencias.ISentencia InicializacionParametroBd(Expresiones.Variable p_parametroBd, IDecorable p_decorable)
        {
            return DescriptorTipoNumerico.InicializacionParametroBd(p_parametroBd, p_decorable, System.Data.DbType.UInt64);
        }

        public string FormatoLiteral
        {
            // Numbers are written without quotes, so 42 stays 42.
            get { return "{0}"; }
        }
    }
}

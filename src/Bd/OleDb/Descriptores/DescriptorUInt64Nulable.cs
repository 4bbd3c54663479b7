/*
 * Maps a nullable UInt64 between database and .NET values through the shared nullable helper.
 * Reading supplies Convert.ToUInt64(object) as the conversion, and parameters are set up as
 * numeric with DbType.UInt64.
 */
using Dalrazo.B2B.HtmlHelpers.Bd.Expresiones;
using System;

namespace Dalrazo.B2B.HtmlHelpers.Bd.OleDb.Descriptores
{
    internal class DescriptorUInt64Nulable : IDescriptorTipo
    {
        /// <summary>
        /// Tipo reports the underlying UInt64, not UInt64?.
        /// </summary>
        public Type Tipo
        {
            get { return typeof(UInt64); }
        }

        public Expresiones.IExpresion ComoValorNet(IExpresion p_valorBd)
        {
            return DescriptorNulable<UInt64>.Convertir(p_valorBd, typeof(Convert).GetMethod("ToUInt64", new[] { typeof(object) }));
        }

        public Expresiones.IExpresion ComoValorBd(IDireccionable p_valor)
        {
            return DescriptorNulable<UInt64>.ConvertirBd(p_valor);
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

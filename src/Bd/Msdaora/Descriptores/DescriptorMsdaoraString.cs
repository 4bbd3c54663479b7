/*
 * Describes how a string passes between .NET and a database parameter. It covers parameter setup,
 * a conversion in each direction, and a literal format that wraps the value in single quotes, so
 * abc becomes 'abc'.
 */
using Dalrazo.B2B.HtmlHelpers.Bd.Expresiones;
using Dalrazo.B2B.HtmlHelpers.Bd.Sentencias;
using System;
using System.Data;

namespace Dalrazo.B2B.HtmlHelpers.Bd.Msdaora.Descriptores
{
    internal class DescriptorMsdaoraString : IDescriptorTipo
    {
        public Type Tipo
        {
            get { return typeof(String); }
        }

        public string FormatoLiteral
        {
            get { return "'{0}'"; }
        }

        public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
        {
            // DbType is always set to Object for string parameters, and the enum is written as its
            // integer value.
            ISentencia inicializacion = Sentencia.Asignacion(
                    Expresion.Propiedad(p_parametroBd, "DbType", typeof(IDataParameter)),
                    Expresion.Entero((int)DbType.Object)
                );

            // Size is set only when the parameter or member carries a SizeAttribute; otherwise the
            // statement ends after setting DbType.
            var atributoTamano = p_decorable.ObtenerAtributo<SizeAttribute>();

            if (atributoTamano != null)
            {
                inicializacion = inicializacion.Luego(
                    Sentencia.Asignacion(
                        Expresion.Propiedad(p_parametroBd, "Size", typeof(IDbDataParameter)),
                        Expresion.Entero(atributoTamano.StringLength)
                    )
                );
            }

            return inicializacion;
        }

        public IExpresion ComoValorNet(IExpresion p_valorBd)
        {
            // On reading, DBNull and empty strings both become null.
            return new ValorBdAString(p_valorBd);
        }

        public IExpresion ComoValorBd(IDireccionable p_valor)
        {
            // The write direction is handled by ValorStringABd.
            return new ValorStringABd(p_valor);
        }
    }
}

/*
 * Builds, without running it, a statement that sets a database parameter's DbType and, when the
 * source member carries a SizeAttribute, also its Precision and Scale. The result is a statement
 * tree whose code is emitted later, when Generar is called on it.
 */
using System.Data;
using Dalrazo.B2B.HtmlHelpers.Bd.Expresiones;
using Dalrazo.B2B.HtmlHelpers.Bd.Sentencias;

namespace Dalrazo.B2B.HtmlHelpers.Bd
{
    /// <summary>
    /// Colabora en la generación del código proporcionando rutinas para tipos numéricos.
    /// </summary>
    internal class DescriptorTipoNumerico {

        //            //
        // Estáticos. //
        //            //

        /// <summary>
        /// Genera una sentencia con el código necesario para establecer la información del tipo
        /// en el parámetro de base de datos.
        /// </summary>
        /// <param name="p_parametroBd">
        /// Parámetro de base de datos del que establecer la información del tipo.
        /// </param>
        /// <param name="p_decorable">
        /// Propiedades (normalmente un campo) de origen.
        /// </param>
        /// <param name="p_dbType">
        /// Valor de <see cref="DbType"/> que corresponda a la propiedad (suponemos que el tipo
        /// es coherente con el tipo de la propiedad y que no vamos a tener ambigüedades con
        /// este enum.
        /// </param>
        /// <returns></returns>
        public static ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable, DbType p_dbType) {
            // The enum is stored as its integer value, and the property is looked up on
            // IDataParameter, which declares DbType.
            ISentencia sentencia = Sentencia.Asignacion(
                Expresion.Propiedad(p_parametroBd, "DbType", typeof (IDataParameter)),
                Expresion.Entero((int) p_dbType));

            // Precision and Scale are declared on IDbDataParameter, and they are only assigned
            // when this attribute is present; otherwise the statement holds just the DbType store.
            var desc = p_decorable.ObtenerAtributo<SizeAttribute>();
            if(desc != null)
                sentencia = sentencia
                    .Luego(Sentencia.Asignacion(
                        Expresion.Propiedad(p_parametroBd, "Precision", typeof(IDbDataParameter)),
                        Expresion.Entero(desc.NumericPrecision)))
                    .Luego(Sentencia.Asignacion(
                        Expresion.Propiedad(p_parametroBd, "Scale", typeof(IDbDataParameter)),
                        Expresion.Entero(desc.NumericScale)));

            // Two chained Luego calls give Secuencia(Secuencia(DbType, Precision), Scale), so the
            // three stores run in that order.
            return sentencia;
        }
    }
}

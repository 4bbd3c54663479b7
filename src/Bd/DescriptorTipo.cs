/*
 * Adds an extension to IDescriptorTipo that accepts any reflection attribute provider, such as a
 * FieldInfo, instead of an IDecorable.
 */
using System.Reflection;
using Dalrazo.B2B.HtmlHelpers.Bd.Expresiones;
using Dalrazo.B2B.HtmlHelpers.Bd.Sentencias;

namespace Dalrazo.B2B.HtmlHelpers.Bd
{
    /// <summary>
    /// Colabora en la generación del código proporcionando extensiones básicas sobre
    /// <see cref="IDescriptorTipo"/>.
    /// </summary>
    internal static class DescriptorTipo {

        /// <summary>
        /// Genera una sentencia con el código necesario para establecer la información del tipo
        /// en el parámetro de base de datos.
        /// </summary>
        /// <param name="p_descriptor">
        /// Descriptor del tipo ante el que estamos.
        /// </param>
        /// <param name="p_parametroBd">
        /// Parámetro de base de datos del que establecer la información del tipo.
        /// </param>
        /// <param name="p_atributos">
        /// Proveedor de atributos (normalmente un campo).
        /// </param>
        /// <returns></returns>
        public static ISentencia InicializacionParametroBd(
            this IDescriptorTipo p_descriptor,
            Variable p_parametroBd,
            ICustomAttributeProvider p_atributos) {
            // FachadaICustomAttributeProvider adapts the provider so the descriptor can look up
            // attributes through IDecorable. The wrapper only holds a reference to the provider.
            var decorable = new FachadaICustomAttributeProvider(p_atributos);
            // The descriptor's own overload builds the statement; this method passes its result on
            // unchanged.
            return p_descriptor.InicializacionParametroBd(p_parametroBd, decorable);
        }
    }
}

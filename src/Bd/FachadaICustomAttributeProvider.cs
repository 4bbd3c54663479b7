/*
 * Adapts a reflection ICustomAttributeProvider to IDecorable, so that code which reads attributes,
 * such as the database parameter descriptors, works with any reflected member.
 */
using System.Linq;
using System.Reflection;

namespace Dalrazo.B2B.HtmlHelpers.Bd
{
    /// <summary>
    /// Crea una capa entre <see cref="IDecorable"/> y <see cref="ICustomAttributeProvider"/>.
    /// </summary>
    internal class FachadaICustomAttributeProvider : IDecorable {

        /// <summary>
        /// Atributos a envolver.
        /// </summary>
        private readonly ICustomAttributeProvider atributos;

        /// <summary>
        /// Crea una nueva instancia a partir de los atributos a envolver.
        /// </summary>
        /// <param name="p_atributos"></param>
        public FachadaICustomAttributeProvider(ICustomAttributeProvider p_atributos) {
            // The provider is stored as given and is queried again on every call, with no caching.
            atributos = p_atributos;
        }

        /// <summary>
        /// Busca el primer atributo de la clase especificada que exista sobre este campo.
        /// </summary>
        /// <typeparam name="T">
        /// Tipo del atributo buscado.
        /// </typeparam>
        /// <returns>
        /// Instancia del atributo buscado, o nulo si no existe.
        /// </returns>
        /// <exception cref="AmbiguousMatchException">
        /// Se ha encontrado más de un atributo de la clase especificada sobre este campo.
        /// </exception>
        public T ObtenerAtributo<T>() {
            // Inherited attributes are ignored. With no match, SingleOrDefault gives null and the
            // cast returns null; with two or more matches it throws, so each attribute type may
            // appear at most once on a member.
            object res = atributos.GetCustomAttributes(typeof(T), false).SingleOrDefault();
            return (T) res;
        }
    }
}

using System.Globalization;
using System.Resources;

namespace Dalrazo.B2B.GlobalResources
{
    /// <summary>
    /// Textos generales del sitio (recurso general.resx).
    /// </summary>
    internal static class general
    {
        private static ResourceManager resourceMan;

        /// <summary>
        /// Administrador de los recursos de esta clase.
        /// </summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("Dalrazo.B2B.HtmlHelpers.GlobalResources.general", typeof(general).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        /// Referencia cultural de los textos (la del hilo actual si es nula).
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// Texto "Ofertas".
        /// </summary>
        internal static string Ofertas
        {
            get { return ResourceManager.GetString("Ofertas", Culture); }
        }

        /// <summary>
        /// Texto "Pedidos".
        /// </summary>
        internal static string Pedidos
        {
            get { return ResourceManager.GetString("Pedidos", Culture); }
        }

        /// <summary>
        /// Texto "Albaranes".
        /// </summary>
        internal static string Albaranes
        {
            get { return ResourceManager.GetString("Albaranes", Culture); }
        }

        /// <summary>
        /// Texto "Facturas".
        /// </summary>
        internal static string Facturas
        {
            get { return ResourceManager.GetString("Facturas", Culture); }
        }

        /// <summary>
        /// Texto "Trazabilidad".
        /// </summary>
        internal static string Trazabilidad
        {
            get { return ResourceManager.GetString("Trazabilidad", Culture); }
        }
    }
}

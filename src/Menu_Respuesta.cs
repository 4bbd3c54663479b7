using System.Collections.Generic;

namespace Dalrazo.B2B.HtmlHelpers
{
    public class Menu_Respuesta
    {
        /// <summary>
        /// Opciones
        /// D (ITEM DE DETALLE CON PESTAÑAS VERTICALES)
        /// M (ITEM MEDIANO)
        /// L (ITEM LARGO)
        /// LINK (ENLACE EN NUEVA VENTANA)
        /// OTRO O NULL (ITEM NORMAL, PINTA SUS SUBITEMS DENTRO)
        /// </summary>
        public string Tipo;

        public string Icono;
        public string Texto;
        public string Url;

        /// <summary>
        /// SUBITEMS DEL ITEM
        /// </summary>
        public List<Menu_Respuesta> SubItems;

        public Menu_Respuesta(string p_tipo, string p_icono, string p_texto, string p_url, List<Menu_Respuesta> p_sub_items) {
            this.Tipo = p_tipo;
            this.Icono = p_icono;
            this.Texto = p_texto;
            this.Url = p_url;
            this.SubItems = p_sub_items;
        }
    }
}

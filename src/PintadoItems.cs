/*
 * Builds the menu's HTML as strings, one fragment per call, which the caller concatenates in
 * order: IniciaMenu opens the nav and section, item fragments go inside list elements, and FinMenu
 * closes both. InsertaItemSegunTipo picks the renderer from the item's Tipo: Normal draws plain
 * links with nested drop-downs, the Parcial methods embed Razor partial views whose paths come
 * from subitem Urls, and Link opens a new window. Item texts, URLs and icon names are
 * HTML-encoded, while rendered views are inserted as they are; a view that fails to render is
 * replaced by its exception message, so the rest of the menu still renders.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Dalrazo.B2B.HtmlHelpers {
    public class PintadoItems {
        /// <summary>
        /// Prefix added to non-empty item URLs in Normal; Link uses its URL unchanged.
        /// </summary>
        private static string gUrlBase = ConfigurationManager.AppSettings["urlBase"];

        /// <summary>
        /// Inicio del menú, con el logo si lo hay
        /// </summary>
        /// <returns></returns>
        public static string IniciaMenu (Menu_Peticion pPeticion) {
            string res = @"<nav class='mash-menu'>
                                    <section class='mash-menu-inner-container'>";
            // Without a logo the brand list, including the mobile toggle button inside it, is
            // omitted.
            if (!string.IsNullOrEmpty(pPeticion.LogoBase64)) {
                res += @"   <ul class='mash-brand show'>
                                      <li>
                                       <a href='javascript:void(0)'>
                                        <img src='data:image/png;base64, "+ pPeticion.LogoBase64 +@"'/>
                                       </a>
                                       <button class='mash-mobile-button'><span></span></button>
                                      </li>
                                     </ul>";
            }

            return res;
        }

        public static string InsertaItemSegunTipo (Menu_Peticion pPeticion, Menu_Respuesta pItem) {
            string tipo = "";
            // Tipo is compared in uppercase, so 'm' or 'link' match as well; null or empty goes to
            // the default branch.
            if (!string.IsNullOrEmpty(pItem.Tipo)) {
                tipo = pItem.Tipo.ToUpper();
            }

            string res = "";
            switch(tipo) {
                case "M":
                    res += ParcialMediano(pPeticion, pItem);
                break;
                case "L":
                    res += ParcialLargo(pPeticion, pItem);
                break;
                case "D":
                    res += ParcialDetalle(pPeticion, pItem);
                break;
                case "LINK":
                    res += Link(pItem);
                break;
                // Any unrecognized type, null included, renders as a normal item with its subitems
                // nested.
                default:
                    res += Normal(pItem);
                    break;
            }
            
            return res;
            
        }
        /// <summary>
        /// Cliente a configurar
        /// </summary>
        /// <param name="pPeticion"></param>
        /// <returns></returns>
        public static string IntroducirClienteSel(Menu_Peticion pPeticion, ControllerContext pControllerContext = null) {
            string clienteSel = "";
            try {
                // The request itself is the view's model; a rendering failure puts the exception
                // message into the menu instead of the panel.
                clienteSel = Dalrazo.B2B.HtmlHelpers.ViewRenderer.RenderView("~/Views/Shared/Menu/_PanelCliente.cshtml", true, pPeticion, pControllerContext);
            } catch (Exception ex) {
                clienteSel = ex.Message;
            }

            return clienteSel;
        }

        /// <summary>
        /// Botón de configuración de los datos del usuario
        /// </summary>
        /// <param name="pPeticion"></param>
        /// <returns></returns>
        public static string IntroducirUsuario(Menu_Peticion pPeticion) {

            // A synthetic medium item with no text, so only the user icon shows, and a single
            // subitem whose Url is the partial view path, since ParcialMediano renders the first
            // subitem's Url.
            var menu = new Menu_Respuesta("M", "fa-user", "", null, new List<Menu_Respuesta>());
            menu.SubItems.Add(new Menu_Respuesta(null, null, null, "~/Views/Shared/Menu/_PanelUsuario.cshtml", null));

            // No model is passed, so _PanelUsuario renders with a null model; float-right is added
            // to the drop-down's classes.
            string res = ParcialMediano(pPeticion, menu, pClasesCSS:"float-right");

            return res;
        }

        /// <summary>
        /// Idiomas, vista parcial _ComboIdiomas.cshtml
        /// </summary>
        /// <param name="pPeticion"></param>
        /// <returns></returns>
        public static string IntroducirIdiomas(Menu_Peticion pPeticion, ControllerContext pControllerContext = null) {
            string idiomas = "";
            try {
                // Same pattern as IntroducirClienteSel: the request is the model, and the
                // exception message replaces the view on failure.
                idiomas = Dalrazo.B2B.HtmlHelpers.ViewRenderer.RenderView("~/Views/Shared/Menu/_ComboIdiomas.cshtml", true, pPeticion, pControllerContext);
            } catch (Exception ex) {
                idiomas = ex.Message;
            }

            return idiomas;
        }

        /// <summary>
        /// Botón de cierre de sesión
        /// </summary>
        /// <returns></returns>
        public static string IntroducirCerrarSesion() {
            string res = "<li class='CerrarSesion'><a href='#'><i class='fa fa-power-off menu-icon-salir'></i><div class='ripple-wrapper'></div></a></li>";

            return res;
        }

        /// <summary>
        /// Elementos opcionales del menú
        /// </summary>
        /// <param name="pPeticion"></param>
        /// <returns></returns>
        public static string IntroducirOpcionales(Menu_Peticion pPeticion) {
            string res = "";

            return res;
        }
         
        /// <summary>
        /// Cierre del menú
        /// </summary>
        /// <param name="pPeticion"></param>
        /// <returns></returns>
        public static string FinMenu(Menu_Peticion pPeticion) {
            // Closes the section and nav opened by IniciaMenu, so it must come last.
            string res = "</section></nav>";

            return res;
        }


        /// <summary>
        /// Un item que queda normal
        /// Si tiene subitems los pintará dentro.
        /// </summary>
        /// <param name="pItem"></param>
        /// <returns></returns>
        public static string Normal(Menu_Respuesta pItem, bool pSoyItemPrincipal = true) {
            //ver que si el menú no tiene URL, sea javascript:void(0)
            
            if(string.IsNullOrEmpty(pItem.Url))
                pItem.Url = "javascript:void(0)";    
        else {
                // An empty Url was replaced above with javascript:void(0) so the anchor goes
                // nowhere; otherwise the base URL is prepended and stored back on the item itself,
                // e.g. base '/b2b/' and Url 'pedidos' give '/b2b/pedidos'.
                pItem.Url = gUrlBase + pItem.Url;
            }

            // SubItems must not be null: its Count is read below for every item, nested ones
            // included.
            string res = "<li><a href='" + HttpUtility.HtmlEncode(pItem.Url) + "'>";
            res += ObtenerIcono(pItem.Icono);
            res += HttpUtility.HtmlEncode(pItem.Texto);

            //si el itme tiene subitems, pinta la flechita
            if(pItem.SubItems.Count>0) {
                // Top-level items get a down caret, nested ones a right angle.
                if(pSoyItemPrincipal)
                    res += "<i class='fa fa-caret-down fa-indicator'></i>";
                else
                    res += "<i class='fa fa-angle-right fa-indicator'></i>";
            }
            res += "</a>";

            //si el itme tiene subitems, pinta sus subitems
            if(pItem.SubItems.Count > 0) {
                res += "<ul class='drop-down'>";
            }
            foreach(Menu_Respuesta itemSub in pItem.SubItems) {
                // Recursion passes false, so every level below the top gets the right-angle
                // indicator and the same base-URL rewriting.
                res += Normal(itemSub, false);
            }
            if(pItem.SubItems.Count > 0) {
                res += "</ul>";
            }
            res += "</li>";

            return res;
        }

        /// <summary>
        /// Opción de menú mediano, renderiza la vista parcial del primer subitem
        /// </summary>
        /// <param name="pItem"></param>
        /// <returns></returns>
        public static string ParcialMediano(Menu_Peticion pPeticion, Menu_Respuesta pItem, string pClasesCSS = null, object pModel = null, ControllerContext pControllerContext = null, bool pPonerFlecha = true) {
           // The top anchor has no target of its own; the content is the drop-down holding the
           // rendered view.
           string res = "<li><a href='javascript:void(0)'>";
           res += ObtenerIcono(pItem.Icono);
           res += HttpUtility.HtmlEncode(pItem.Texto);
            // pPonerFlecha defaults to true, and no caller in this class turns it off.
            if (pPonerFlecha)
                res += "<i class='fa fa-caret-down fa-indicator'></i>";
           res += "<div class='ripple-wrapper'></div>";
           res += "</a>";
            string classCSS = "";
           if(!string.IsNullOrEmpty(pClasesCSS)) {
                classCSS = pClasesCSS;
           }

            string miVista = "";
            try {
                // Only the first subitem's Url is used as the view path and further subitems are
                // ignored; an empty or null SubItems list throws here and the exception message is
                // shown in place of the view.
                miVista =  Dalrazo.B2B.HtmlHelpers.ViewRenderer.RenderView(pItem.SubItems[0].Url, true, pModel, pControllerContext);
            } catch (Exception ex) {
                miVista = ex.Message;
            }

           // The view's HTML is inserted as rendered; the panel starts hidden with display none.
           res += @"<div class='drop-down-medium "+classCSS+@"' style='display: none;'>
                                <div class='container-fluid'>                            
                                    "+ miVista + @"
                                </div>
                            </div>";
           res += "</li>";

           return res;
        }

        /// <summary>
        /// Same structure as ParcialMediano but with a drop-down-large panel, an unconditional
        /// caret and no ripple wrapper.
        /// </summary>
        public static string ParcialLargo(Menu_Peticion pPeticion, Menu_Respuesta pItem, string pClasesCSS = null, object pModel = null, ControllerContext pControllerContext = null) {
           string res = "<li><a href='javascript:void(0)'>";
           res += ObtenerIcono(pItem.Icono);
           res += HttpUtility.HtmlEncode(pItem.Texto);
           res += @"<i class='fa fa-caret-down fa-indicator'></i>";
           res += "</a>";
            string classCSS = "";
           if (!string.IsNullOrEmpty(pClasesCSS)) {
                classCSS = pClasesCSS;
           }

            string miVista = "";
            try {
                miVista = Dalrazo.B2B.HtmlHelpers.ViewRenderer.RenderView(pItem.SubItems[0].Url, true, pModel, pControllerContext);
            } catch (Exception ex) {
                miVista = ex.Message;
            }

           res += @"<div class='drop-down-large "+classCSS+@"' style='display: none; opacity: 1;'>
                                <div class='container-fluid'>                        
                                    "+ miVista + @"
                                </div>
                            </div>";
           res +=  "</li>";

           return res;
        }

        //opción de menú de detalle con pestañas verticales, una por subitem
        public static string ParcialDetalle(Menu_Peticion pPeticion, Menu_Respuesta pItem, string pClasesCSS = null, object pModel = null, ControllerContext pControllerContext = null) {
           string res = "<li><a href='javascript:void(0)'>";
           res += ObtenerIcono(pItem.Icono);
            res += HttpUtility.HtmlEncode(pItem.Texto);
           res += @"<i class='fa fa-caret-down fa-indicator'></i><div class='ripple-wrapper'></div>";
           res += "</a>";
            string classCSS = "";
            if (!string.IsNullOrEmpty(pClasesCSS)) {
                classCSS = pClasesCSS;
            }
           res += @"<div class='drop-down-large "+classCSS+@"' style='display: none; opacity: 1;'>
                                <div class='vertical-tabs-container'>
                                    <div class='container-fluid space-0'>
                                        <div class='col-sm-3 col-md-2 clearfix space-0'>
                                            <div class='vertical-tabs'>";
           // Two passes over SubItems share one numbering: the first builds the tab links, the
           // second the panes, so tab N links to #content-N; with three subitems the anchors point
           // to #content-1 to #content-3 and the panes carry those ids.
           int cont = 1;
           foreach (Menu_Respuesta subitem in pItem.SubItems) {
                res += " <a ";
                // Compares references, so the first tab, and any later entry that is the very same
                // object, is marked active.
                if(subitem == pItem.SubItems.First()) {
                    res += " class='active' ";
                }
                res +=  " href='#content-" + cont.ToString() + "'> ";
                res +=  ObtenerIcono(subitem.Icono) + "&nbsp;&nbsp;";
                res += HttpUtility.HtmlEncode(subitem.Texto);
                   res += @" <i class='fa fa-angle-right hidden-xs'></i> <i class='fa fa-angle-down hidden-sm hidden-md hidden-lg'></i><div class='ripple-wrapper'></div></a>";
               cont++;
           }
           res += @"                </div>
                                        </div>
                                        <div class='col-sm-9 col-md-10 space-0'>
                                            <div class='vertical-tabs-content-container'>";

           // The counter restarts at 1 so pane ids line up with the tab hrefs built above.
           cont = 1;
           foreach (Menu_Respuesta subitem in pItem.SubItems) {
                string miVista = "";
                try {
                    // Each subitem's Url is its own view path, rendered once per tab pane; a
                    // failure replaces only that pane with the exception message.
                    miVista = Dalrazo.B2B.HtmlHelpers.ViewRenderer.RenderView(subitem.Url, true, pModel, pControllerContext);
                } catch (Exception ex) {
                    miVista = ex.Message;
                }
                res += @"                <div id='content-" + cont.ToString()+@"' class='vertical-tabs-content'>
                                                    <div class='container-fluid'>
                                                        "+ miVista + @"
                                                    </div>
                                                </div>";
               cont++;
           }

           res += @"                </div>
                                        </div>
                                    </div>
                                </div>
                            </div>
                         </li>";

           return res;
        }

        public static string Link(Menu_Respuesta pItem) {
            // An empty Url becomes javascript:void(0); any other Url is used as given, without the
            // base prefix Normal applies, and opens in a new window through target _blank.
            if (string.IsNullOrEmpty(pItem.Url)) {
                pItem.Url = "javascript:void(0)";
            }

           string res = "<li><a href='" + HttpUtility.HtmlEncode(pItem.Url) + "' target='_blank'";
           
           res += ">";
           res += ObtenerIcono(pItem.Icono);
           res += HttpUtility.HtmlEncode(pItem.Texto);
           res += "</a></li>";

           return res;
        }

        public static string ObtenerIcono(string pIcono) {
            // A null or empty icon name leaves just 'fa' and 'menu-icon' in the class list.
            return "<i class='fa " + HttpUtility.HtmlEncode(pIcono) + " menu-icon' aria-hidden='true'></i>";
        }
    }
}

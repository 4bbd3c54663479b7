/*
 * Builds HTML fragments for MVC views: an image link, two lookup widgets for a customer and an
 * article, a menu cached in TempData, a self-submitting POST form, and a traceability table across
 * four document kinds (OFE, PED, ALB, FAC). Most helpers assemble markup with TagBuilder or string
 * concatenation and return it as MvcHtmlString, so the result is written to the page unencoded.
 * The static connection settings and the gConexion factory are read once and shared by every call
 * to GetTrazabilidad. Menu depends on TempData surviving between requests, so it re-keeps its
 * entries on each call.
 */
using Newtonsoft.Json;
using Dalrazo.b2b.models;
using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using Dalrazo.B2B.GlobalResources;

namespace Dalrazo.B2B.HtmlHelpers
{
    public static class DalrazoHelpers
    {
        /// <summary>
        /// Wraps an img inside an anchor whose href comes from MVC routing; both anonymous
        /// attribute objects are turned into dictionaries through RouteValueDictionary, so their
        /// property names become attribute names.
        /// </summary>
        public static MvcHtmlString ImageLink(
            this HtmlHelper html,
            string action,
            string controller,
            object routeValues,
            string imageURL,
            string alternateText,
            string claseCss,
            object linkHtmlAttributes,
            object imageHtmlAttributes)
        {
            var urlHelper = new UrlHelper(html.ViewContext.RequestContext);

            TagBuilder img = new TagBuilder("img");
            img.MergeAttribute("src", imageURL);
            img.MergeAttribute("title", alternateText);
            img.MergeAttribute("class", claseCss);
            // MergeAttributes does not replace keys that already exist, so src, title and class
            // set above win over the same keys in imageHtmlAttributes.
            img.MergeAttributes(new RouteValueDictionary(imageHtmlAttributes));

            TagBuilder tag = new TagBuilder("a");
            tag.MergeAttribute("href", urlHelper.Action(action, controller, new RouteValueDictionary(routeValues)));
            // The image is rendered as a self-closing tag and placed as raw inner HTML of the
            // link.
            tag.InnerHtml = img.ToString(TagRenderMode.SelfClosing);
            // Merged after href, so an href passed in linkHtmlAttributes is ignored.
            tag.MergeAttributes(new RouteValueDictionary(linkHtmlAttributes));

            return MvcHtmlString.Create(tag.ToString(TagRenderMode.Normal));
        }

        /// <summary>
        /// Not an extension method, so it is called as DalrazoHelpers.LovCliente. The ids "cliente"
        /// and "lbl-ggclipr-sel" are fixed, and the clear icon's script targets them by id, so two
        /// of these widgets on one page would share ids.
        /// </summary>
        public static MvcHtmlString LovCliente(string tituloLov, string grupo, string tip_vc, string ggcliprCod, string ggcliprNombre, string gvagente_cod, string filtro_agente)
        {
            TagBuilder input = new TagBuilder("input");
            input.MergeAttribute("id", "cliente");
            input.MergeAttribute("name", "cliente");
            input.MergeAttribute("type", "text");
            input.MergeAttribute("class", "lov-input");
            input.MergeAttribute("value", ggcliprCod);
            input.MergeAttribute("style", "margin-right: 3px;");
            // JavaScriptStringEncode escapes quotes and control characters so each value stays
            // inside its single-quoted JavaScript literal.
            input.MergeAttribute("onblur", "javascript: ObtenerNombreCliente('" + HttpUtility.JavaScriptStringEncode(gvagente_cod) + "', '" + HttpUtility.JavaScriptStringEncode(filtro_agente) + "');");

            TagBuilder lovCliente = new TagBuilder("img");
            // ToAbsolute resolves "~" against the application root, so the icon path stays valid
            // when the site runs under a virtual directory.
            lovCliente.MergeAttribute("src", VirtualPathUtility.ToAbsolute("~/App_Themes/amc/images/lupa_gen.png"));
            lovCliente.MergeAttribute("class", "lov_cliente enlaceCursor");
            lovCliente.MergeAttribute("style", "margin-right: 3px;");
            lovCliente.MergeAttribute("onclick", "javascript: LovCliente('" + HttpUtility.JavaScriptStringEncode(tituloLov) + "', '" + HttpUtility.JavaScriptStringEncode(grupo) + "', '" + HttpUtility.JavaScriptStringEncode(tip_vc) + "', '" + HttpUtility.JavaScriptStringEncode(gvagente_cod) + "', '" + HttpUtility.JavaScriptStringEncode(filtro_agente) + "');");

            TagBuilder limpiar = new TagBuilder("img");
            limpiar.MergeAttribute("src", VirtualPathUtility.ToAbsolute("~/App_Themes/amc/images/delete_gen.png"));
            // Clears both the text input and the name label; the two ids must match the ones set
            // on the input and the label below.
            limpiar.MergeAttribute("onclick", "javascript: limpiarCampo('cliente'); limpiarCampo('lbl-ggclipr-sel');");
            limpiar.MergeAttribute("class", "enlaceCursor");

            TagBuilder saltoLinea = new TagBuilder("br");

            TagBuilder labelCliente = new TagBuilder("label");
            labelCliente.MergeAttribute("id", "lbl-ggclipr-sel");
            labelCliente.MergeAttribute("class", "GGCLIPR_NOMBRE");
            // SetInnerText HTML-encodes the name, unlike the raw attributes built by string
            // concatenation.
            labelCliente.SetInnerText(ggcliprNombre);

            // The order is input, search icon, clear icon, line break and label, so the label
            // shows under the input; the br is rendered self-closing as "<br />".
            return MvcHtmlString.Create(input.ToString(TagRenderMode.SelfClosing) + lovCliente.ToString(TagRenderMode.SelfClosing) + limpiar.ToString(TagRenderMode.SelfClosing) + saltoLinea.ToString(TagRenderMode.SelfClosing) + labelCliente.ToString(TagRenderMode.Normal));
        }

        /// <summary>
        /// Same layout as LovCliente, with fixed ids "art" and "lbl-gaart-sel"; the language code
        /// is passed to both client scripts instead of the agent values.
        /// </summary>
        public static MvcHtmlString LovArticulo(string tituloLov, string grupo, string gaartCod, string gaartNombre, string idioma)
        {
            TagBuilder input = new TagBuilder("input");
            input.MergeAttribute("id", "art");
            input.MergeAttribute("name", "art");
            input.MergeAttribute("type", "text");
            input.MergeAttribute("class", "lov-input");
            input.MergeAttribute("value", gaartCod);
            input.MergeAttribute("style", "margin-right: 3px;");
            input.MergeAttribute("onblur", "javascript: ObtenerDescripArticulo('" + HttpUtility.JavaScriptStringEncode(idioma) + "');");

            TagBuilder lovArticulo = new TagBuilder("img");
            lovArticulo.MergeAttribute("src", VirtualPathUtility.ToAbsolute("~/App_Themes/amc/images/lupa_gen.png"));
            lovArticulo.MergeAttribute("class", "lov_articulo enlaceCursor");
            lovArticulo.MergeAttribute("style", "margin-right: 3px;");
            lovArticulo.MergeAttribute("onclick", "javascript: LovArticulo('" + HttpUtility.JavaScriptStringEncode(tituloLov) + "', '" + HttpUtility.JavaScriptStringEncode(grupo) + "', '" + HttpUtility.JavaScriptStringEncode(idioma) + "');");

            TagBuilder limpiar = new TagBuilder("img");
            limpiar.MergeAttribute("src", VirtualPathUtility.ToAbsolute("~/App_Themes/amc/images/delete_gen.png"));
            limpiar.MergeAttribute("onclick", "javascript: limpiarCampo('art'); limpiarCampo('lbl-gaart-sel');");
            limpiar.MergeAttribute("class", "enlaceCursor");

            TagBuilder saltoLinea = new TagBuilder("br");

            TagBuilder labelArticulo = new TagBuilder("label");
            labelArticulo.MergeAttribute("id", "lbl-gaart-sel");
            labelArticulo.MergeAttribute("class", "GAART_DESCRIP");
            labelArticulo.SetInnerText(gaartNombre);

            return MvcHtmlString.Create(input.ToString(TagRenderMode.SelfClosing) + lovArticulo.ToString(TagRenderMode.SelfClosing) + limpiar.ToString(TagRenderMode.SelfClosing) + saltoLinea.ToString(TagRenderMode.SelfClosing) + labelArticulo.ToString(TagRenderMode.Normal));
        }

        // Trae el menú generado dinámicamente mediante el método Generar de GeneradorMenu
        static string gUserBd = ConfigurationManager.AppSettings["usuario"];
        /// <summary>
        /// These settings are static and are read from appSettings once, when the class is first
        /// initialized; every later call reuses those values.
        /// </summary>
        static string gPassBd = ConfigurationManager.AppSettings["pass"];
        static string gBd = ConfigurationManager.AppSettings["bbdd"];
        /// <summary>
        /// Each call opens a new ConexionBd.Conectar attempt. That method returns null if the
        /// configured driver is unknown or opening fails; otherwise it returns the connection
        /// already closed after a test open.
        /// </summary>
        static Func<IDbConnection> gConexion = () => ConexionBd.Conectar(gUserBd, gPassBd, gBd);
        /// <summary>
        /// Returns menu HTML cached in TempData and rebuilds it through GeneradorMenu.Generar only
        /// when needed. It rebuilds when the always-regenerate flag is set, the language-change
        /// flag is "true", no menu is cached, no version is stored, or the stored version differs
        /// from the current one.
        /// </summary>
        public static MvcHtmlString Menu(Menu_Peticion peticion, TempDataDictionary tempData)
        {
            bool regeneramosMenu = false;

            // Lectura direccia de la bbdd si hay que regenerar menu siempre
            bool regenerarSiempre = ObtencionDatos.ObtenerSiRegenerarSiempre(peticion);
            // The current version is compared with the one stored next to the cached menu, so a
            // new version forces a rebuild.
            string versionWeb = ObtencionDatos.ObtenerVersionado();

            // Cambio de idioma
            bool cambioIdioma = false;
            if (tempData.ContainsKey("data-camb-idioma") && !string.IsNullOrEmpty(tempData["data-camb-idioma"].ToString()))
            {
                // Only the exact string "true" counts as a language change; values such as "True"
                // or "1" do not.
                if (tempData["data-camb-idioma"].ToString() == "true")
                {
                    cambioIdioma = true;
                }
            }

            if (regenerarSiempre || cambioIdioma)
            {
                regeneramosMenu = true;
            }
            else
            {
                // Comprobación si hay que genrar un menu nuevo
                if (tempData.ContainsKey("data-menu") && !string.IsNullOrEmpty(tempData["data-menu"].ToString()))
                {
                    // Comprobamos si el menu que se ha generado es para este versionado
                    if (tempData.ContainsKey("data-versionado") && !string.IsNullOrEmpty(tempData["data-versionado"].ToString()))
                    {
                        // Example: a stored "data-versionado" of 5 against a current versionWeb of
                        // 6 sets regeneramosMenu and rebuilds; equal values reuse the cached menu.
                        if (tempData["data-versionado"].ToString() != versionWeb)
                        {
                            regeneramosMenu = true;
                        }
                    }
                    else
                    {
                        regeneramosMenu = true;
                    }
                }
                else
                {
                    regeneramosMenu = true;
                }
            }

            // Generamos el menú si procede
            if (regeneramosMenu)
            {
                tempData["data-menu"] = GeneradorMenu.Generar(peticion);
            }

            // Indicamos con que versionado se han generado los datos
            tempData["data-versionado"] = versionWeb;

            // Without Keep, TempData entries read in this request are removed at its end, and the
            // next request would find no menu and rebuild it.
            tempData.Keep("data-menu");
            tempData.Keep("data-versionado");

            // The cached menu is emitted as raw HTML.
            return MvcHtmlString.Create(tempData["data-menu"].ToString());
        }

        // Creamos POST a otra página web
        public static void RedirectAndPOST(System.Web.UI.Page pPage, string pUrlDestino, NameValueCollection pData, bool pAbrirNuevaPestania)
        {

            //Prepare the Post form
            string strForm = PreparePOSTForm(pUrlDestino, pData, pAbrirNuevaPestania);

            //Add the form to the page controls
            pPage.Controls.Add(new System.Web.UI.LiteralControl(strForm));

        }

        //Method to prepare the form and the relevant script for Posting the form
        static string PreparePOSTForm(string url, NameValueCollection data, bool pAbrirNuevaPestania)
        {
            // El id puede dar problemas si en la página web destino ya existe este mismo form
            string formID = "PostForm";

            StringBuilder strForm = new StringBuilder();
            // The action URL and each field name and value are attribute-encoded so quotes in them
            // cannot close the attribute.
            strForm.Append("<form id=\"" + formID + "\" name=\"" + formID + "\" action=\"" + HttpUtility.HtmlAttributeEncode(url) + "\" method=\"POST\"");
            if (pAbrirNuevaPestania)
            {
                strForm.Append("target=\"_blank\"");
            }
            strForm.Append(">");

            // Produces one hidden input per key; for a key that holds several values, the
            // NameValueCollection indexer returns them joined by commas.
            foreach (string key in data)
            {
                strForm.Append("<input type=\"hidden\" name=\"" + HttpUtility.HtmlAttributeEncode(key) + "\" value=\"" + HttpUtility.HtmlAttributeEncode(data[key]) + "\">");
            }

            strForm.Append("</form>");

            //Build the JavaScript which will do the Posting operation.
            StringBuilder strScript = new StringBuilder();
            strScript.Append("<script language='javascript'>");
            // Looks the form up through document.PostForm, which resolves by the form's name, and
            // submits it as soon as the browser runs the script.
            strScript.Append("var v" + formID + " = document." + formID + ";");
            strScript.Append("v" + formID + ".submit();");
            strScript.Append("</script>");

            //Return the form and the script concatenated.
            //(The order is important, Form then JavaScript)
            return strForm.ToString() + strScript.ToString();
        }

        /// <summary>
        /// Método genérico que genera la trazabilidad y la muestra en un tooltip
        /// </summary>
        /// <param name="tipVC">Tipo de venta o compra</param>
        /// <param name="ggxxxtipCod">Código de la tabla actual</param>
        /// <param name="nDocum">Número de documento de la tabla actual. Si tablaDirecta = true pondríamos 0 ó null</param>
        /// <param name="tipoDocum">Tipo de documento actual (OFE, PED, ALB ó FAC). Si tablaDirecta = true pondríamos '' ó null</param>
        /// <param name="tablaDirecta">Si es tabla directa la trazabilidad no fluye entre los distintos documentos, sino que tenemos trazabilidad en la tabla actual</param>
        /// <returns>Directamente el tooltip o la tabla en un MvcHtmlString</returns>
        public static MvcHtmlString GetTrazabilidad(string tipVC, string ggxxxtipCod, int? nDocum, string tipoDocum, bool tablaDirecta = false)
        {
            // The group and company are read from appSettings on each call and passed with the
            // document filters to the repository.
            string grupo = ConfigurationManager.AppSettings["grupo"];
            string empresa = ConfigurationManager.AppSettings["empresa"];

            // The connection comes from gConexion, so a failed connection reaches the repository
            // as null.
            ITrazabilidadRepository repositorio = new TrazabilidadRepository(gConexion());
            List<Cs_b2b_trazab_pkg.ILISTA_TRAZABILIDAD> listaTrazabilidad = repositorio.getTrazabilidad(grupo, empresa, tipVC, ggxxxtipCod, nDocum, tipoDocum);

            // Control de repetidos en trazabilidad
            string anteriorOfe = "";
            // Each holds the previous row's text for one column, so that consecutive rows
            // repeating the same document add no new table row.
            string anteriorPed = "";
            string anteriorAlb = "";
            string anteriorFac = "";

            // Declaramos las variables que usaremos dentro del foreach
            string stOfe;
            string stPed;
            string stAlb;
            string stFac;
            string stUrlOferta = "";
            string stUrlPedido = "";
            string stUrlAlbaran = "";
            string stUrlFactura = "";
            string urlBase = ConfigurationManager.AppSettings["urlBase"];
            // Header labels come from the general resource class, so they follow the current UI
            // culture.
            string table = "<table class='table'>\r\n" +
                                    "                                    <tr>\r\n" +
                                        "                                        <th>" + general.Ofertas.ToUpper() + "</th>\r\n" +
                                        "                                        <th>" + general.Pedidos.ToUpper() + "</th>\r\n" +
                                        "                                        <th>" + general.Albaranes.ToUpper() + "</th>\r\n" +
                                        "                                        <th>" + general.Facturas.ToUpper() + "</th>\r\n" +
                                    "                                    </tr>";

            // Parámetros para establecer la clase de la celda
            string nombreClaseDoc = "traza_docum";
            string nombreClaseDocRelacionado = "docum";
            string clase = "";

            // Each list item can add up to four table rows, one per column, each with the document
            // in its own column. A cell is written only if its "type/number" text differs from the
            // previous item's text in that column. Example: items (A/1, P/5) and (A/1, P/6) give
            // one offer row and two order rows. Repeats that are not adjacent are written again.
            foreach (var item in listaTrazabilidad)
            {
                // Escribimos en texto el documento
                stOfe = item.GGOFETIP_COD + "/" + item.N_OFE;
                stPed = item.GGPEDTIP_COD + "/" + item.N_PEDIDO;
                stAlb = item.GGALBTIP_COD + "/" + item.N_ALBARAN;
                stFac = item.FACTUTIPO_COD + "/" + item.N_FACTURA;

                // Generamos las URLs
                stUrlOferta = "<input type='button' class='popup-boton' onmousedown='window.open(\"" + urlBase + "Areas/Ventas/webForms/OfertaDetalle.aspx?ggofetip_cod=" + item.GGOFETIP_COD + "&n_ofe=" + item.N_OFE + "\", \"_blank\")' value='" + stOfe + "'>";
                stUrlPedido = "<input type='button' class='popup-boton' onmousedown='window.open(\"" + urlBase + "Areas/Ventas/webForms/PedidoDetalle.aspx?ggpedtip_cod=" + item.GGPEDTIP_COD + "&n_pedido=" + item.N_PEDIDO + "\", \"_blank\")' value='" + stPed + "'>";
                stUrlAlbaran = "<input type='button' class='popup-boton' onmousedown='window.open(\"" + urlBase + "Ventas/Albaran/DetalleAlbaranEX?tipoAlbaran=" + item.GGALBTIP_COD + "&numeroAlbaran=" + item.N_ALBARAN + "\", \"_blank\")'value='" + stAlb + "'>";
                stUrlFactura = "<input type='button' class='popup-boton' onmousedown='window.open(\"" + urlBase + "Ventas/Factura/DetalleFacturaEx?tipoFactura=" + item.FACTUTIPO_COD + "&numeroFactura=" + item.N_FACTURA + "\", \"_blank\")' value='" + stFac + "'>";

                // Establecemos la clase de la celda a una que destaque
                if (ggxxxtipCod == item.GGOFETIP_COD && nDocum == (long?)item.N_OFE) clase = nombreClaseDoc;
                // Any other document with both type and number set gets "docum"; the empty-clase
                // check keeps the highlight set just above.
                if (!string.IsNullOrEmpty(item.GGOFETIP_COD) && item.N_OFE != null && string.IsNullOrEmpty(clase)) clase = nombreClaseDocRelacionado;

                if (stOfe != anteriorOfe && stOfe != "/") table += "<tr><td class='" + clase + "'>" + stUrlOferta + "</td><td>&nbsp;</td><td>&nbsp;</td><td>&nbsp;</td></tr>";
                // Reset after each column, because the next column only assigns "docum" when clase
                // is empty.
                clase = "";

                if (ggxxxtipCod == item.GGPEDTIP_COD && nDocum == (long?)item.N_PEDIDO) clase = nombreClaseDoc;
                if (!string.IsNullOrEmpty(item.GGPEDTIP_COD) && item.N_PEDIDO != null && string.IsNullOrEmpty(clase)) clase = nombreClaseDocRelacionado;

                if (stPed != anteriorPed && stPed != "/") table += "<tr><td>&nbsp;</td><td class='" + clase + "'>" + stUrlPedido + "</td><td>&nbsp;</td><td>&nbsp;</td></tr>";
                clase = "";

                if (ggxxxtipCod == item.GGALBTIP_COD && nDocum == item.N_ALBARAN) clase = nombreClaseDoc;
                if (!string.IsNullOrEmpty(item.GGALBTIP_COD) && item.N_ALBARAN != null && string.IsNullOrEmpty(clase)) clase = nombreClaseDocRelacionado;

                if (stAlb != anteriorAlb && stAlb != "/") table += "<tr><td>&nbsp;</td><td>&nbsp;</td><td class='" + clase + "'>" + stUrlAlbaran + "</td><td>&nbsp;</td></tr>";
                clase = "";

                if (ggxxxtipCod == item.FACTUTIPO_COD && nDocum == item.N_FACTURA) clase = nombreClaseDoc;
                if (!string.IsNullOrEmpty(item.FACTUTIPO_COD) && item.N_FACTURA != null && string.IsNullOrEmpty(clase)) clase = nombreClaseDocRelacionado;

                if (stFac != anteriorFac && stFac != "/") table += "<tr><td>&nbsp;</td><td>&nbsp;</td><td>&nbsp;</td><td class='" + clase + "'>" + stUrlFactura + "</td></tr>";
                clase = "";

                // Updated after all four columns, so each comparison is against the immediately
                // preceding item only.
                anteriorOfe = stOfe;
                anteriorPed = stPed;
                anteriorAlb = stAlb;
                anteriorFac = stFac;
            }

            table += "</table>";

            // Wraps the table in a tooltip container whose trigger is the traceability icon under
            // urlBase.
            string result = "<div class='tooltip-lg-clk' tabindex='0'>\r\n" +
                                            "                                            <img src='" + urlBase + "Content/images/trazabilidad.png' style='cursor: pointer; width: 20px;' title='" + general.Trazabilidad + "'>\r\n" +
                                            "                                            <div class='tooltiptext popup tooltip-left'>\r\n" +
                                                "                                                <a href='#' class='popup-a'></a>                                                \r\n" +
                                                "                                                <div class='table_trazabilidad'>\r\n" +
                                                    "                                                    <span class='popup-titu'>" + general.Trazabilidad.ToUpper() + "</span>\r\n" +
                                                    "                                                    " + table + "\r\n" +
                                                "                                                </div>\r\n" +
                                            "                                            </div>\r\n" +
                                        "                                        </div>";

            // Si usamos 'tablaDirecta = true', no mostramos la trazabilidad en un tooltip, si no directamente la tabla
            if (tablaDirecta)
            {
                // With tablaDirecta the caller gets the bare table without the tooltip wrapper,
                // but the visibility check below still applies.
                result = table;
            }

            // Comprobamos si la trazabilidad está vacía (tiene más de 1 registro)
            bool tieneTrazaExterna = false;
            // Visibility rule: more than one row always shows the result. Exactly one row shows it
            // only if that row links to a document of a kind other than tipoDocum. An empty list
            // leaves the flag false and returns nothing.
            if (listaTrazabilidad.Count > 1)
            {
                tieneTrazaExterna = true;
            }
            else if (listaTrazabilidad.Count == 1)
            {
                Cs_b2b_trazab_pkg.ILISTA_TRAZABILIDAD itemFirst = listaTrazabilidad.FirstOrDefault();

                // Obtenemos el número de registros de la trazabilidad externa (trazas a otros documentos)
                switch (tipoDocum)
                {
                    case "OFE":
                        // && binds tighter than ||, so each line is one type-and-number pair, and
                        // any one complete pair is enough.
                        if (!string.IsNullOrEmpty(itemFirst.GGPEDTIP_COD) && itemFirst.N_PEDIDO != null ||
                            !string.IsNullOrEmpty(itemFirst.GGALBTIP_COD) && itemFirst.N_ALBARAN != null ||
                            !string.IsNullOrEmpty(itemFirst.FACTUTIPO_COD) && itemFirst.N_FACTURA != null) tieneTrazaExterna = true;
                        break;
                    case "PED":
                        if (!string.IsNullOrEmpty(itemFirst.GGOFETIP_COD) && itemFirst.N_OFE != null ||
                            !string.IsNullOrEmpty(itemFirst.GGALBTIP_COD) && itemFirst.N_ALBARAN != null ||
                            !string.IsNullOrEmpty(itemFirst.FACTUTIPO_COD) && itemFirst.N_FACTURA != null) tieneTrazaExterna = true;
                        break;
                    case "ALB":
                        if (!string.IsNullOrEmpty(itemFirst.GGOFETIP_COD) && itemFirst.N_OFE != null ||
                            !string.IsNullOrEmpty(itemFirst.GGPEDTIP_COD) && itemFirst.N_PEDIDO != null ||
                            !string.IsNullOrEmpty(itemFirst.FACTUTIPO_COD) && itemFirst.N_FACTURA != null) tieneTrazaExterna = true;
                        break;
                    case "FAC":
                        if (!string.IsNullOrEmpty(itemFirst.GGOFETIP_COD) && itemFirst.N_OFE != null ||
                            !string.IsNullOrEmpty(itemFirst.GGPEDTIP_COD) && itemFirst.N_PEDIDO != null ||
                            !string.IsNullOrEmpty(itemFirst.GGALBTIP_COD) && itemFirst.N_ALBARAN != null) tieneTrazaExterna = true;
                        break;
                    default:
                        // For an unrecognized tipoDocum, such as null or an empty string with
                        // tablaDirecta, a single row is shown only when tablaDirecta is true.
                        tieneTrazaExterna = tablaDirecta;
                        break;
                }

            }
            // An empty result renders nothing in the view, so pages need no check of their own
            // before calling this helper.
            if (!tieneTrazaExterna) result = "";

            return MvcHtmlString.Create(result);
        }
    }
}

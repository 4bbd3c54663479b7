using System.IO;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace Dalrazo.B2B.HtmlHelpers
{
    /// <summary>
    /// Renderiza vistas Razor a texto fuera de la acción de un controlador.
    /// </summary>
    public static class ViewRenderer
    {
        /// <summary>
        /// Renderiza la vista indicada con su modelo y devuelve el HTML resultante.
        /// </summary>
        /// <param name="p_vista">Ruta virtual de la vista (~/Views/...).</param>
        /// <param name="p_parcial">Indica si es una vista parcial.</param>
        /// <param name="p_modelo">Modelo de la vista.</param>
        /// <param name="p_contextoControlador">Contexto del controlador; si es nulo se crea uno para la petición actual con <see cref="EmptyController"/>.</param>
        /// <returns>HTML de la vista.</returns>
        /// <exception cref="FileNotFoundException">No se encuentra la vista.</exception>
        public static string RenderView(string p_vista, bool p_parcial, object p_modelo, ControllerContext p_contextoControlador)
        {
            if (p_contextoControlador == null)
            {
                var v_ruta = new RouteData();
                v_ruta.Values["controller"] = "Empty";
                p_contextoControlador = new ControllerContext(new HttpContextWrapper(HttpContext.Current), v_ruta, new EmptyController());
            }

            ViewEngineResult v_resultado = p_parcial
                ? ViewEngines.Engines.FindPartialView(p_contextoControlador, p_vista)
                : ViewEngines.Engines.FindView(p_contextoControlador, p_vista, null);

            if (v_resultado.View == null)
                throw new FileNotFoundException("No se encuentra la vista " + p_vista);

            using (var v_escritor = new StringWriter())
            {
                var v_contextoVista = new ViewContext(p_contextoControlador, v_resultado.View, new ViewDataDictionary(p_modelo), new TempDataDictionary(), v_escritor);
                v_resultado.View.Render(v_contextoVista, v_escritor);
                v_resultado.ViewEngine.ReleaseView(p_contextoControlador, v_resultado.View);

                return v_escritor.ToString();
            }
        }
    }
}

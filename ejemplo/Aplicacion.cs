using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace Dalrazo.B2B.Ejemplo
{
    /// <summary>
    /// Aplicación del sitio de ejemplo: registra la ruta predeterminada.
    /// </summary>
    public class Aplicacion : HttpApplication
    {
        protected void Application_Start()
        {
            RouteTable.Routes.MapRoute("Default", "{controller}/{action}/{id}",
                new { controller = "Home", action = "Index", id = UrlParameter.Optional });
        }
    }
}

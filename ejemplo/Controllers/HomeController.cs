using System;
using System.Web.Mvc;
using Dalrazo.B2B.HtmlHelpers;

namespace Dalrazo.B2B.Ejemplo.Controllers
{
    /// <summary>
    /// Página de inicio del ejemplo: el menú del usuario DEMO y los helpers de la biblioteca.
    /// </summary>
    public class HomeController : Controller
    {
        public ActionResult Index()
        {
            var v_peticion = new Menu_Peticion
            {
                EmpgrupoCod = "01",
                EmpCod = "01",
                UsrnomCod = "DEMO",
                LogoBase64 = Convert.ToBase64String(System.IO.File.ReadAllBytes(Server.MapPath("~/Content/images/logo.png")))
            };

            ViewBag.Menu = GeneradorMenu.Generar(v_peticion);

            return View();
        }
    }
}

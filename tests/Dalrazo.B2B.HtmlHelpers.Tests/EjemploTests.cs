/*
 * End-to-end tests of the sample web site. A fixture finds the solution root, starts the ApiB2B
 * program on port 5081 and the Anfitrion host serving the ejemplo folder on a free port, and the
 * tests then fetch pages over HTTP and match fragments of the HTML. xUnit builds the fixture once,
 * before the first test of the class, and disposes it after the last test, which kills both
 * processes. The last test calls MenuRepository directly against UrlApi, so it too depends on the
 * API process that the fixture started.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Dalrazo.b2b.models;
using Xunit;

namespace Dalrazo.B2B.HtmlHelpers.Tests
{
    /// <summary>
    /// Arranca la API B2B sustituta (en el puerto que indica el Web.config del ejemplo) y el
    /// anfitrión con el sitio de ejemplo, y los para al terminar.
    /// </summary>
    public class SitioEjemplo : IDisposable
    {
        /// <summary>
        /// Must match the port passed to the API process in the constructor; the login and menu
        /// addresses of the last test are built from it.
        /// </summary>
        public const string UrlApi = "http://127.0.0.1:5081/api/";

        private readonly Process api;
        private readonly Process anfitrion;

        public string Url { get; private set; }

        public SitioEjemplo()
        {
            // Walks up one parent at a time from the test binaries until a directory holds the
            // solution file. Every program and site path below is relative to that directory.
            var v_raiz = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(v_raiz.FullName, "Dalrazo.B2B.HtmlHelpers.sln")))
                v_raiz = v_raiz.Parent;

            // Binding to port 0 lets the OS pick a free loopback port. The listener is stopped at
            // once and only the number is kept for the host to bind.
            var v_escucha = new TcpListener(IPAddress.Loopback, 0);
            v_escucha.Start();
            int v_puerto = ((IPEndPoint)v_escucha.LocalEndpoint).Port;
            v_escucha.Stop();

            // The API is started first, and Arrancar blocks until it prints a line. The host
            // receives the ejemplo folder and the chosen port as its arguments.
            api = Arrancar(Path.Combine(v_raiz.FullName, "stubs/ApiB2B/bin/Debug/net48/ApiB2B.exe") + " 5081");
            anfitrion = Arrancar(Path.Combine(v_raiz.FullName, "stubs/Anfitrion/bin/Debug/net48/Anfitrion.exe") + " " + Path.Combine(v_raiz.FullName, "ejemplo") + " " + v_puerto);
            Url = "http://127.0.0.1:" + v_puerto + "/";
        }

        /// <summary>
        /// Arranca un programa con mono y espera a que escriba su primera línea (la de listo).
        /// </summary>
        private static Process Arrancar(string p_argumentos)
        {
            // Stdout is redirected so its first line can be awaited, for at most 30 seconds. A
            // timeout, or output closing before any line (Result null), becomes
            // InvalidOperationException naming the command.
            var v_proceso = Process.Start(new ProcessStartInfo("mono", p_argumentos) { UseShellExecute = false, RedirectStandardOutput = true });
            var v_lectura = v_proceso.StandardOutput.ReadLineAsync();
            if (!v_lectura.Wait(TimeSpan.FromSeconds(30)) || v_lectura.Result == null)
                throw new InvalidOperationException("No arranca: mono " + p_argumentos);
            return v_proceso;
        }

        /// <summary>
        /// The path is appended to Url with no separator, so callers omit the leading slash, and ""
        /// gives the root page. The body is decoded as UTF-8.
        /// </summary>
        public string Leer(string p_ruta)
        {
            using (var v_cliente = new WebClient { Encoding = Encoding.UTF8 })
                return v_cliente.DownloadString(Url + p_ruta);
        }

        public void Dispose()
        {
            // The host is killed before the API it calls; neither process is waited for.
            anfitrion.Kill();
            api.Kill();
        }
    }

    /// <summary>
    /// IClassFixture makes xUnit share one SitioEjemplo across all tests here, passing it to each
    /// instance's constructor.
    /// </summary>
    public class EjemploTests : IClassFixture<SitioEjemplo>
    {
        private readonly SitioEjemplo sitio;

        public EjemploTests(SitioEjemplo p_sitio)
        {
            sitio = p_sitio;
        }

        [Fact]
        public void LaPaginaMuestraElMenuDelUsuarioConSusVistas()
        {
            // Contains is used where the markup is exact, including quote style and doubled
            // spaces. Matches with \s* or [^>]* is used where whitespace or attributes between
            // tags may vary.
            string v_html = sitio.Leer("");

            Assert.Contains("<img src='data:image/png;base64, iVBORw0KGgo", v_html);
            Assert.Contains("Ventas<i class='fa fa-caret-down fa-indicator'></i></a><ul class='drop-down'><li><a href='/Ventas/Pedidos'>", v_html);
            Assert.Contains("<li><a href='/Ventas/Albaranes'><i class='fa fa-truck menu-icon' aria-hidden='true'></i>Albaranes</a></li></ul></li>", v_html);
            Assert.Contains("<li><a href='http://127.0.0.1/catalogo' target='_blank'>", v_html);
            Assert.Matches("Avisos<i [^>]*></i><div class='ripple-wrapper'></div></a><div class='drop-down-medium ' style='display: none;'>\\s*<div class='container-fluid'>\\s*<div class=\"avisos\">", v_html);
            Assert.Matches("Informes<i [^>]*></i></a><div class='drop-down-large '[^>]*>\\s*<div class='container-fluid'>\\s*<div class=\"informes\">", v_html);
            Assert.Contains("<a  class='active'  href='#content-1'>", v_html);
            Assert.Matches("<div id='content-1' class='vertical-tabs-content'>\\s*<div class='container-fluid'>\\s*<div class=\"datos\">", v_html);
            Assert.Matches("<div id='content-2' class='vertical-tabs-content'>\\s*<div class='container-fluid'>\\s*<div class=\"seguridad\">", v_html);
            Assert.Matches("<ul class='mash-list-items right'><li class=\"PanelCliente\">\\s*<a [^>]*title=\"DEMO\"><i class=\"fa fa-building menu-icon\"></i>01 / 01</a>", v_html);
            Assert.Matches("<div class='drop-down-medium float-right'[^>]*>\\s*<div class='container-fluid'>\\s*<div class=\"PanelUsuario\">", v_html);
            Assert.Contains("<select id=\"combo-idiomas\" name=\"idioma\" data-usuario=\"DEMO\">", v_html);
            Assert.Contains("<li class='CerrarSesion'><a href='#'><i class='fa fa-power-off menu-icon-salir'></i>", v_html);
            Assert.DoesNotContain("No se encuentra la vista", v_html);
        }

        [Fact]
        public void LosHelpersEscribenEnlaceYListasDeValores()
        {
            string v_html = sitio.Leer("Home/Index");

            Assert.Contains("<a href=\"/Home/Index/7\" id=\"enlace-inicio\"><img class=\"logo-enlace\" src=\"/Content/images/logo.png\" title=\"Inicio\" width=\"16\" /></a>", v_html);
            Assert.Contains("onblur=\"javascript: ObtenerNombreCliente(&#39;AG1&#39;, &#39;S&#39;);\"", v_html);
            Assert.Contains("onclick=\"javascript: LovCliente(&#39;Clientes \\u0027VIP\\u0027&#39;, &#39;01&#39;, &#39;V&#39;, &#39;AG1&#39;, &#39;S&#39;);\" src=\"/App_Themes/amc/images/lupa_gen.png\"", v_html);
            Assert.Contains("<label class=\"GGCLIPR_NOMBRE\" id=\"lbl-ggclipr-sel\">Cliente &lt;O&#39;Brien&gt;</label>", v_html);
            Assert.Contains("<input class=\"lov-input\" id=\"art\" name=\"art\" onblur=\"javascript: ObtenerDescripArticulo(&#39;es&#39;);\"", v_html);
            Assert.Contains("<label class=\"GAART_DESCRIP\" id=\"lbl-gaart-sel\">Tornillo &quot;M8&quot;</label>", v_html);
        }

        [Fact]
        public void RedirectAndPostEscribeElFormularioQueSeEnvia()
        {
            // The form posts to the given action with & written as &amp;, and each value is
            // HTML-encoded in its hidden input, followed by the script that submits the form.
            string v_html = sitio.Leer("Redirigir.aspx");

            Assert.Contains("<form id=\"PostForm\" name=\"PostForm\" action=\"/Home/Index?origen=redirigir&amp;x=1\" method=\"POST\"", v_html);
            Assert.Contains("target=\"_blank\">", v_html);
            Assert.Contains("<input type=\"hidden\" name=\"pedido\" value=\"P-7\"><input type=\"hidden\" name=\"nota\" value=\"a&quot;b&lt;c\"></form>", v_html);
            Assert.Contains("var vPostForm = document.PostForm;vPostForm.submit();", v_html);
        }

        [Fact]
        public void MenuRepositorySinSesionNoObtieneMenu()
        {
            // Wrong credentials give an empty session id, and an invented session id gives OK
            // false. Only the sid obtained with the accepted credentials yields OK true.
            var v_repositorio = new MenuRepository(null);

            Assert.Equal("", v_repositorio.obtenerSid(SitioEjemplo.UrlApi + "login", "=b2b/otra@"));
            var v_peticion = new Dalrazo.b2b.models.Menu_Peticion { EmpgrupoCod = "01", EmpCod = "01", UsrnomCod = "DEMO" };
            Assert.False(v_repositorio.obtenerMenu(SitioEjemplo.UrlApi + "menu", "sesion-inventada", v_peticion).OK);
            Assert.True(v_repositorio.obtenerMenu(SitioEjemplo.UrlApi + "menu", v_repositorio.obtenerSid(SitioEjemplo.UrlApi + "login", "=b2b/b2b@"), v_peticion).OK);
        }
    }
}

// Sustituto de IIS: aloja el sitio del ejemplo y de las pruebas (xsp4 no arranca en Mono 6.8).
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Web.Hosting;

namespace Anfitrion
{
    /// <summary>
    /// Programa de consola que sirve un sitio ASP.NET MVC por HTTP en 127.0.0.1.
    /// Uso: <c>mono Anfitrion.exe CARPETA_SITIO PUERTO</c>.
    /// </summary>
    public static class Programa
    {
        /// <summary>
        /// Punto de entrada: prepara el dominio de la aplicación ASP.NET y atiende peticiones hasta que se le mate.
        /// </summary>
        /// <param name="p_argumentos">Carpeta del sitio y puerto.</param>
        /// <returns>2 si los argumentos no son válidos; en otro caso no vuelve.</returns>
        public static int Main(string[] p_argumentos)
        {
            int v_puerto;
            if (p_argumentos.Length != 2 || !int.TryParse(p_argumentos[1], out v_puerto))
            {
                Console.Error.WriteLine("Uso: mono Anfitrion.exe CARPETA_SITIO PUERTO");
                return 2;
            }

            string v_sitio = Path.GetFullPath(p_argumentos[0]);
            CopiarEnBin(v_sitio);

            AnfitrionAspNet v_anfitrion = (AnfitrionAspNet)ApplicationHost.CreateApplicationHost(typeof(AnfitrionAspNet), "/", v_sitio);

            string v_prefijo = "http://127.0.0.1:" + v_puerto + "/";
            HttpListener v_escucha = new HttpListener();
            v_escucha.Prefixes.Add(v_prefijo);
            v_escucha.Start();
            Console.WriteLine("Anfitrion sirviendo " + v_sitio + " en " + v_prefijo);

            while (true)
            {
                Atender(v_escucha.GetContext(), v_anfitrion);
            }
        }

        /// <summary>
        /// Copia este ensamblado en la carpeta bin del sitio si falta o si el de allí es más antiguo,
        /// porque CreateApplicationHost carga el tipo anfitrión desde esa carpeta.
        /// </summary>
        /// <param name="p_sitio">Ruta completa de la carpeta del sitio.</param>
        private static void CopiarEnBin(string p_sitio)
        {
            string v_origen = typeof(Programa).Assembly.Location;
            string v_bin = Path.Combine(p_sitio, "bin");
            string v_destino = Path.Combine(v_bin, Path.GetFileName(v_origen));
            if (!File.Exists(v_destino) || File.GetLastWriteTimeUtc(v_destino) < File.GetLastWriteTimeUtc(v_origen))
            {
                Directory.CreateDirectory(v_bin);
                File.Copy(v_origen, v_destino, true);
            }
        }

        /// <summary>
        /// Pasa una petición GET al anfitrión y devuelve su estado, tipo de contenido y cuerpo; otros métodos reciben 405.
        /// </summary>
        /// <param name="p_contexto">Contexto de la petición recibida.</param>
        /// <param name="p_anfitrion">Anfitrión del dominio de la aplicación ASP.NET.</param>
        private static void Atender(HttpListenerContext p_contexto, AnfitrionAspNet p_anfitrion)
        {
            HttpListenerResponse v_respuesta = p_contexto.Response;
            try
            {
                byte[] v_cuerpo;
                if (p_contexto.Request.HttpMethod != "GET")
                {
                    v_respuesta.StatusCode = 405;
                    v_respuesta.ContentType = "text/plain; charset=utf-8";
                    v_cuerpo = Encoding.UTF8.GetBytes("Método no permitido");
                }
                else
                {
                    Uri v_url = p_contexto.Request.Url;
                    int v_estado;
                    string v_tipo;
                    string v_texto = p_anfitrion.Procesar(v_url.AbsolutePath.TrimStart('/'), v_url.Query.TrimStart('?'), out v_estado, out v_tipo);
                    if (v_tipo.IndexOf("charset", StringComparison.OrdinalIgnoreCase) < 0)
                    {
                        v_tipo += "; charset=utf-8";
                    }
                    v_respuesta.StatusCode = v_estado;
                    v_respuesta.ContentType = v_tipo;
                    v_cuerpo = Encoding.UTF8.GetBytes(v_texto);
                }
                v_respuesta.ContentLength64 = v_cuerpo.Length;
                v_respuesta.OutputStream.Write(v_cuerpo, 0, v_cuerpo.Length);
            }
            catch (Exception v_error)
            {
                Console.Error.WriteLine(v_error);
            }
            finally
            {
                v_respuesta.Close();
            }
        }
    }
}

// Sustituto (stub) de la API web B2B de la empresa, que no está disponible aquí.
// Sólo atiende POST /api/login y POST /api/menu con datos leídos de datos.json.

using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Dalrazo.B2B.Stubs.ApiB2B
{
    /// <summary>
    /// Programa de consola que sustituye a la API web B2B: escucha en 127.0.0.1 y atiende
    /// el inicio de sesión y la consulta de menús.
    /// </summary>
    public static class Programa
    {
        /// <summary>Codificación UTF-8 sin BOM usada para leer y escribir cuerpos JSON.</summary>
        private static readonly Encoding Utf8SinBom = new UTF8Encoding(false);

        /// <summary>Identificadores de sesión emitidos por /api/login.</summary>
        private static readonly ConcurrentDictionary<string, bool> Sesiones = new ConcurrentDictionary<string, bool>();

        /// <summary>Contenido del fichero de datos (usuarios y menús).</summary>
        private static JObject Datos;

        /// <summary>
        /// Punto de entrada: <c>ApiB2B.exe PUERTO [FICHERO_DATOS]</c>.
        /// </summary>
        /// <param name="p_argumentos">Puerto y, opcionalmente, la ruta del fichero de datos.</param>
        /// <returns>Código de salida distinto de cero si los argumentos no son válidos.</returns>
        public static int Main(string[] p_argumentos)
        {
            int v_puerto;
            if (p_argumentos.Length < 1 || !int.TryParse(p_argumentos[0], out v_puerto))
            {
                Console.Error.WriteLine("Uso: ApiB2B.exe PUERTO [FICHERO_DATOS]");
                return 1;
            }

            string v_rutaDatos = p_argumentos.Length > 1
                ? p_argumentos[1]
                : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "datos.json");
            Datos = JObject.Parse(File.ReadAllText(v_rutaDatos, Encoding.UTF8));

            string v_prefijo = "http://127.0.0.1:" + v_puerto + "/";
            var v_escuchador = new HttpListener();
            v_escuchador.Prefixes.Add(v_prefijo);
            v_escuchador.Start();
            Console.WriteLine("ApiB2B escuchando en " + v_prefijo);

            while (true)
            {
                HttpListenerContext v_contexto = v_escuchador.GetContext();
                try
                {
                    Atender(v_contexto);
                    v_contexto.Response.Close();
                }
                catch (Exception)
                {
                    Fallar(v_contexto.Response);
                }
            }
        }

        /// <summary>
        /// Atiende una petición: encamina a login o menú, o responde 404.
        /// </summary>
        /// <param name="p_contexto">Contexto de la petición HTTP.</param>
        private static void Atender(HttpListenerContext p_contexto)
        {
            HttpListenerRequest v_peticion = p_contexto.Request;
            HttpListenerResponse v_respuesta = p_contexto.Response;
            v_respuesta.ContentType = "application/json; charset=utf-8";

            string v_ruta = v_peticion.Url.AbsolutePath.TrimEnd('/');
            bool v_esPost = v_peticion.HttpMethod == "POST";
            JToken v_resultado;

            if (v_esPost && string.Equals(v_ruta, "/api/login", StringComparison.OrdinalIgnoreCase))
            {
                v_resultado = Login(LeerCuerpo(v_peticion));
            }
            else if (v_esPost && string.Equals(v_ruta, "/api/menu", StringComparison.OrdinalIgnoreCase))
            {
                v_resultado = Menu(LeerCuerpo(v_peticion));
            }
            else
            {
                v_respuesta.StatusCode = 404;
                return;
            }

            byte[] v_bytes = Utf8SinBom.GetBytes(v_resultado.ToString(Formatting.None));
            v_respuesta.StatusCode = 200;
            v_respuesta.ContentLength64 = v_bytes.Length;
            v_respuesta.OutputStream.Write(v_bytes, 0, v_bytes.Length);
        }

        /// <summary>
        /// Responde 500 a una petición que ha fallado o, si la respuesta ya no se puede usar
        /// (por ejemplo, Mono ya ha contestado 411 por su cuenta), la aborta.
        /// </summary>
        /// <param name="p_respuesta">Respuesta HTTP de la petición fallida.</param>
        private static void Fallar(HttpListenerResponse p_respuesta)
        {
            try
            {
                p_respuesta.StatusCode = 500;
                p_respuesta.Close();
            }
            catch (Exception)
            {
                p_respuesta.Abort();
            }
        }

        /// <summary>
        /// Lee el cuerpo JSON de la petición; devuelve <c>null</c> si no es un objeto JSON válido.
        /// </summary>
        /// <param name="p_peticion">Petición HTTP.</param>
        /// <returns>El objeto JSON del cuerpo o <c>null</c>.</returns>
        private static JObject LeerCuerpo(HttpListenerRequest p_peticion)
        {
            using (var v_lector = new StreamReader(p_peticion.InputStream, Encoding.UTF8))
            {
                try
                {
                    return JToken.Parse(v_lector.ReadToEnd()) as JObject;
                }
                catch (JsonException)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Comprueba la llave <c>=usuario/password@bd</c> contra los usuarios del fichero de datos
        /// y, si es correcta, emite un nuevo identificador de sesión.
        /// </summary>
        /// <param name="p_cuerpo">Cuerpo de la petición, con la propiedad <c>Llave</c>.</param>
        /// <returns>La respuesta <c>{"OK":..,"Objeto":..}</c>.</returns>
        private static JObject Login(JObject p_cuerpo)
        {
            string v_llave = p_cuerpo == null ? null : (string)p_cuerpo["Llave"];
            if (v_llave == null || !v_llave.StartsWith("="))
            {
                return Respuesta(false, null);
            }

            int v_barra = v_llave.IndexOf('/');
            int v_arroba = v_llave.LastIndexOf('@');
            if (v_barra < 0 || v_arroba < v_barra)
            {
                return Respuesta(false, null);
            }

            string v_usuario = v_llave.Substring(1, v_barra - 1);
            string v_password = v_llave.Substring(v_barra + 1, v_arroba - v_barra - 1);
            bool v_valido = Datos["Usuarios"].Any(
                u => (string)u["Usuario"] == v_usuario && (string)u["Password"] == v_password);
            if (!v_valido)
            {
                return Respuesta(false, null);
            }

            string v_sid = Guid.NewGuid().ToString();
            Sesiones[v_sid] = true;
            return Respuesta(true, v_sid);
        }

        /// <summary>
        /// Devuelve los elementos del menú cuyo grupo de empresas, empresa y usuario coinciden,
        /// siempre que el identificador de sesión haya sido emitido por este servidor.
        /// </summary>
        /// <param name="p_cuerpo">Cuerpo con <c>Sid</c>, <c>EmpgrupoCod</c>, <c>EmpCod</c> y <c>UsrnomCod</c>.</param>
        /// <returns>La respuesta <c>{"OK":..,"Objeto":[..]}</c>.</returns>
        private static JObject Menu(JObject p_cuerpo)
        {
            string v_sid = p_cuerpo == null ? null : (string)p_cuerpo["Sid"];
            if (v_sid == null || !Sesiones.ContainsKey(v_sid))
            {
                return Respuesta(false, null);
            }

            JToken v_menu = Datos["Menus"].FirstOrDefault(
                m => (string)m["EmpgrupoCod"] == (string)p_cuerpo["EmpgrupoCod"]
                    && (string)m["EmpCod"] == (string)p_cuerpo["EmpCod"]
                    && (string)m["UsrnomCod"] == (string)p_cuerpo["UsrnomCod"]);

            var v_items = new JArray();
            if (v_menu != null && v_menu["Items"] is JArray)
            {
                foreach (JToken v_item in v_menu["Items"])
                {
                    v_items.Add(Normalizar(v_item));
                }
            }
            return Respuesta(true, v_items);
        }

        /// <summary>
        /// Copia un elemento de menú con todas sus propiedades presentes y <c>SubItems</c>
        /// siempre como lista (vacía si no tiene), recursivamente.
        /// </summary>
        /// <param name="p_item">Elemento de menú leído del fichero de datos.</param>
        /// <returns>El elemento normalizado.</returns>
        private static JObject Normalizar(JToken p_item)
        {
            var v_subItems = new JArray();
            if (p_item["SubItems"] is JArray)
            {
                foreach (JToken v_subItem in p_item["SubItems"])
                {
                    v_subItems.Add(Normalizar(v_subItem));
                }
            }

            return new JObject(
                new JProperty("Tipo", p_item["Tipo"] ?? JValue.CreateNull()),
                new JProperty("Icono", p_item["Icono"] ?? JValue.CreateNull()),
                new JProperty("Texto", p_item["Texto"] ?? JValue.CreateNull()),
                new JProperty("Url", p_item["Url"] ?? JValue.CreateNull()),
                new JProperty("SubItems", v_subItems));
        }

        /// <summary>
        /// Construye la respuesta común de la API.
        /// </summary>
        /// <param name="p_ok">Si la operación ha tenido éxito.</param>
        /// <param name="p_objeto">Objeto devuelto, o <c>null</c>.</param>
        /// <returns>El objeto <c>{"OK":..,"Objeto":..}</c>.</returns>
        private static JObject Respuesta(bool p_ok, object p_objeto)
        {
            return new JObject(
                new JProperty("OK", p_ok),
                new JProperty("Objeto", p_objeto == null ? JValue.CreateNull() : JToken.FromObject(p_objeto)));
        }
    }
}

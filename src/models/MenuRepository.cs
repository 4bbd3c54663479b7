using System.Data;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace Dalrazo.b2b.models
{
    /// <summary>
    /// Obtiene el menú de la web API del B2B por HTTP y JSON.
    /// </summary>
    public class MenuRepository : IMenuRepository
    {
        private readonly IDbConnection gConexion;

        public MenuRepository(IDbConnection pConexion)
        {
            gConexion = pConexion;
        }

        public string obtenerSid(string url, string llave)
        {
            ApiResult res = Enviar(url, new { Llave = llave });

            if (res == null || !res.OK || res.Objeto == null)
                return "";

            return res.Objeto.ToString();
        }

        public ApiResult obtenerMenu(string url, string sid, Menu_Peticion peticion)
        {
            return Enviar(url, new { Sid = sid, peticion.EmpgrupoCod, peticion.EmpCod, peticion.UsrnomCod });
        }

        /// <summary>
        /// Envía por POST un objeto en JSON y lee la respuesta de la web API.
        /// </summary>
        private static ApiResult Enviar(string url, object cuerpo)
        {
            using (var cliente = new WebClient())
            {
                cliente.Encoding = Encoding.UTF8;
                cliente.Headers[HttpRequestHeader.ContentType] = "application/json; charset=utf-8";

                string respuesta = cliente.UploadString(url, JsonConvert.SerializeObject(cuerpo));

                return JsonConvert.DeserializeObject<ApiResult>(respuesta);
            }
        }
    }
}

// Sustituto de IIS: aloja el sitio del ejemplo y de las pruebas (xsp4 no arranca en Mono 6.8).
using System;
using System.IO;
using System.Web;
using System.Web.Hosting;

namespace Anfitrion
{
    /// <summary>
    /// Objeto que vive en el dominio de la aplicación ASP.NET y procesa allí cada petición.
    /// </summary>
    public class AnfitrionAspNet : MarshalByRefObject
    {
        /// <summary>
        /// Procesa una petición GET con el runtime de ASP.NET.
        /// </summary>
        /// <param name="p_pagina">Ruta pedida, sin la barra inicial.</param>
        /// <param name="p_consulta">Cadena de consulta, sin el signo de interrogación.</param>
        /// <param name="p_estado">Código de estado HTTP de la respuesta.</param>
        /// <param name="p_tipoContenido">Tipo de contenido de la respuesta.</param>
        /// <returns>El cuerpo de la respuesta.</returns>
        public string Procesar(string p_pagina, string p_consulta, out int p_estado, out string p_tipoContenido)
        {
            StringWriter v_escritor = new StringWriter();
            PeticionSimple v_peticion = new PeticionSimple(p_pagina, p_consulta, v_escritor);
            HttpRuntime.ProcessRequest(v_peticion);
            p_estado = v_peticion.Estado;
            p_tipoContenido = v_peticion.TipoContenido;
            return v_escritor.ToString();
        }

        /// <summary>
        /// Mantiene vivo el objeto mientras viva su dominio.
        /// </summary>
        /// <returns>null: sin caducidad.</returns>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    /// <summary>
    /// SimpleWorkerRequest que además guarda el código de estado y el tipo de contenido.
    /// </summary>
    internal class PeticionSimple : SimpleWorkerRequest
    {
        /// <summary>Código de estado HTTP enviado.</summary>
        public int Estado = 200;

        /// <summary>Tipo de contenido enviado.</summary>
        public string TipoContenido = "text/html; charset=utf-8";

        /// <summary>
        /// Crea la petición para la página y la consulta dadas, escribiendo la respuesta en el escritor.
        /// </summary>
        /// <param name="p_pagina">Ruta pedida, sin la barra inicial.</param>
        /// <param name="p_consulta">Cadena de consulta.</param>
        /// <param name="p_escritor">Destino del cuerpo de la respuesta.</param>
        public PeticionSimple(string p_pagina, string p_consulta, TextWriter p_escritor)
            : base(p_pagina, p_consulta, p_escritor)
        {
        }

        /// <summary>
        /// Devuelve la ruta pedida con su consulta. El SimpleWorkerRequest de Mono separa la ruta en la primera
        /// barra y compone "/Home//Index" (y "" para la raíz), que es lo que verían RawUrl y Html.BeginForm.
        /// </summary>
        /// <returns>Ruta y consulta, como "/Home/Index?x=1".</returns>
        public override string GetRawUrl()
        {
            string v_consulta = GetQueryString();
            return GetUriPath() + (string.IsNullOrEmpty(v_consulta) ? "" : "?" + v_consulta);
        }

        /// <summary>
        /// Guarda el código de estado.
        /// </summary>
        /// <param name="p_estado">Código de estado.</param>
        /// <param name="p_descripcion">Descripción del estado.</param>
        public override void SendStatus(int p_estado, string p_descripcion)
        {
            Estado = p_estado;
        }

        /// <summary>
        /// Guarda el tipo de contenido cuando llega esa cabecera.
        /// </summary>
        /// <param name="p_indice">Índice de la cabecera conocida.</param>
        /// <param name="p_valor">Valor de la cabecera.</param>
        public override void SendKnownResponseHeader(int p_indice, string p_valor)
        {
            if (p_indice == HeaderContentType)
            {
                TipoContenido = p_valor;
            }
        }
    }
}

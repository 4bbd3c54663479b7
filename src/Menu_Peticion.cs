/*
 * Extends the model request with the logo carried as Base64 text.
 */
using Newtonsoft.Json;

namespace Dalrazo.B2B.HtmlHelpers
{
    public class Menu_Peticion : Dalrazo.b2b.models.Menu_Peticion
    {
        public string LogoBase64 { get; set; }
    }
}

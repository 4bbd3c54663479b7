using System.Collections.Generic;
using Newtonsoft.Json;
using Dalrazo.b2b.models;


namespace Dalrazo.B2B.HtmlHelpers {
    public class GeneradorMenu {
        public static string Generar (Menu_Peticion pPeticion) {
            //obtenemos el JSON necesario
            List<Menu_Respuesta> res = ObtencionDatos.ObtenerItems(pPeticion);

            //Obtenemos el logo en Base64
            if (string.IsNullOrEmpty(pPeticion.LogoBase64)) {
                pPeticion.LogoBase64 = ObtencionDatos.ObtenerLogo(pPeticion);
            }

            //generamos HTML del menú
            string html = "";
            //iniciamos el menú
            html += PintadoItems.IniciaMenu(pPeticion);
            //abrimos el UL de los elementos
            html += " <ul class='mash-list-items'>";
            //para cada item que tiene la respuesta del WS insertamos un tipo de item
            foreach (Menu_Respuesta item in res) {
                html += PintadoItems.InsertaItemSegunTipo(pPeticion, item);
            }
            html += " </ul>";

            //Cliente, configuración y salir
            html += " <ul class='mash-list-items right'>";
            html += PintadoItems.IntroducirClienteSel(pPeticion);
            html += PintadoItems.IntroducirUsuario(pPeticion);
            html += PintadoItems.IntroducirIdiomas(pPeticion);
            html += PintadoItems.IntroducirCerrarSesion();
            html += " </ul>";

            html += PintadoItems.IntroducirOpcionales(pPeticion);

            //fin del menú
            html += PintadoItems.FinMenu(pPeticion);

            return html;
        }


    }
}

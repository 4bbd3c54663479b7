/*
 * Gathers the data the menu builder needs: menu items from a web API, the logo as Base64, a
 * version parameter, the always-regenerate flag and language translations. Settings and
 * credentials are read once into static fields on first use and shared by all calls. ObtenerItems
 * logs in for a session id before requesting the menu, while the other methods each open their own
 * OLE DB connection per call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Web.Mvc;
using Newtonsoft.Json;
using Dalrazo.b2b.models;
using System.Configuration;
using System.IO;
using System.Security.Cryptography;

namespace Dalrazo.B2B.HtmlHelpers
{
    public static class ObtencionDatos
    {
        private static string gUserBd = ConfigurationManager.AppSettings["usuario"];
        private static string gPassBd = ConfigurationManager.AppSettings["pass"];
        private static string gBd = ConfigurationManager.AppSettings["bbdd"];
        /// <summary>
        /// Created once when the class is initialized and reused by every ObtenerItems call, unlike
        /// the per-call connections of the other methods.
        /// </summary>
        private static IDbConnection gConexion = ConexionBd.Conectar(gUserBd, gPassBd, gBd);

        private static string gUrlLogin = ConfigurationManager.AppSettings["WEBAPILOGIN"];
        private static string gUrlMenu = ConfigurationManager.AppSettings["WEBAPIGENERARMENU"];
        private static string gParamVersionado = ConfigurationManager.AppSettings["b2b_versionado"];
        private static string gNomTablaTraducIdiomas = ConfigurationManager.AppSettings["NOMTABLA_TRADUC_IDIOMAS"];
        private static string gNomColumnaTraducIdiomas = ConfigurationManager.AppSettings["NOMCOLUMNA_TRADUC_IDIOMAS"];

        public static List<Menu_Respuesta> ObtenerItems (Menu_Peticion pPeticion) {
            IMenuRepository Repositorio = new MenuRepository(gConexion);

            ApiResult res = null;
            //iniciamos sesión con el repositorio
            string llave = "=" + gUserBd + "/" + gPassBd + "@" + gBd;
            // The login key concatenates the configured user, password and database in the form
            // '=user/pass@db'.
            string sidObtenido = Repositorio.obtenerSid(gUrlLogin, llave);

            //obtenemos el menú
            if (!string.IsNullOrWhiteSpace(sidObtenido)) {
                // Without a session id no menu request is made, res stays null and an empty list
                // is returned.
                res = Repositorio.obtenerMenu(gUrlMenu, sidObtenido, pPeticion);
            }

            Menu_Respuesta[] menu = new Menu_Respuesta[0];
            if (res != null) {
                if (res.OK) {
                    // Objeto holds the menu as JSON text; it is turned back into a string and
                    // parsed as an array of items, nested SubItems included.
                    menu = JsonConvert.DeserializeObject<Menu_Respuesta[]>(res.Objeto.ToString());
                }
            }

            return menu.ToList();
        }

        public static string ObtenerLogo(Menu_Peticion pPeticion) {
            IDbConnection conexion = ConexionOleDb.Conectar(gUserBd, gPassBd, gBd);

            string rutaLogo = conexion.Ejecutar(p_tran => Cs_b2b_usmenu_pkg.LOGO_OBTENER(p_tran, pPeticion.EmpgrupoCod, pPeticion.EmpCod, pPeticion.UsrnomCod));

            string logoBase64 = "";
            // No path from the database, or a file that can't be read, yields an empty string,
            // which makes IniciaMenu leave the logo out.
            if (!string.IsNullOrEmpty(rutaLogo)) {
                try {
                    byte[] imgArray = File.ReadAllBytes(rutaLogo);
                    logoBase64 = System.Convert.ToBase64String(imgArray);
                } catch (Exception) {
                    logoBase64 = "";
                }

            }
            return logoBase64;
        }

        public static string ObtenerVersionado () {
            IDbConnection conexion = ConexionOleDb.Conectar(gUserBd, gPassBd, gBd);

            return conexion.Ejecutar (p_tran => Param_pkg.DAME_PARAM(p_tran, gParamVersionado));
        }

        public static bool ObtenerSiRegenerarSiempre(Menu_Peticion pPeticion) {
            IDbConnection conexion = ConexionOleDb.Conectar(gUserBd, gPassBd, gBd);

            string regenerarSiempre = conexion.Ejecutar(p_tran => Cs_b2b_usmenu_pkg.USMENU_REGEN_SIEMPRE_SN (p_tran, pPeticion.EmpgrupoCod, pPeticion.EmpCod, pPeticion.UsrnomCod));
            
            // Only an exact uppercase 'S' counts as yes; 's', 'N', an empty value or null all give
            // false.
            if(regenerarSiempre=="S") {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Connects with the credentials passed in rather than the configured ones, and manages its
        /// own connection and transaction.
        /// </summary>
        public static string TraduceIdioma(string pCod, string pDescripDef, string pUsername, string pPassword, string pBBDD) {
            string traduccion = "";
            IDbConnection conexion = ConexionOleDb.Conectar(pUsername, pPassword, pBBDD);

            conexion.Open();
            var tran = conexion.BeginTransaction();
            try {
                traduccion = Sptraddatos_pkg.DAME_TRADUC_CAMPO(tran, gNomTablaTraducIdiomas, gNomColumnaTraducIdiomas, pCod, "N", pCod, "", "", "", "", "", "", "", "", "");

                // An empty translation falls back to the default description, so the caller's text
                // is returned when no translation exists.
                if (string.IsNullOrEmpty(traduccion))
                    traduccion = pDescripDef;

                tran.Commit();
            } catch (Exception eTrans) {
                tran.Rollback();
                tran.Dispose();
                conexion.Close();
                // After rollback and cleanup the error is rethrown as a plain Exception carrying
                // only the original message.
                throw new Exception(eTrans.Message);
            }
            tran.Dispose();
            conexion.Close();

            return traduccion;
        }
    }

}

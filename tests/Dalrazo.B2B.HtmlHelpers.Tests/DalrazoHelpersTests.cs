/*
 * Drives DalrazoHelpers.GetTrazabilidad against fake connections and checks the HTML it returns by
 * searching for fragments and counting them. Each test first swaps the helper's private static
 * connection factory by reflection, so that every request builds a new ConexionFalsa answering
 * with rows from ModelosTests.Tabla. A row holds eight values: a type and a decimal number for
 * each of OF, PE, AL and FA, in that order, as Fila lays them out.
 */
using System;
using System.Data;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

namespace Dalrazo.B2B.HtmlHelpers.Tests
{
    public class DalrazoHelpersTests
    {
        /// <summary>
        /// Pone la conexión falsa, que responde con las filas indicadas, en lugar de la de DalrazoHelpers.
        /// </summary>
        private static void Servidor(params object[][] p_filas)
        {
            Servidor(p_comando => ModelosTests.Tabla(p_filas));
        }

        /// <summary>
        /// Hace que cada petición de DalrazoHelpers abra una conexión falsa que responde con la función indicada.
        /// </summary>
        private static void Servidor(Func<ComandoFalso, object> p_respuesta)
        {
            Func<IDbConnection> v_conexion = () => new ConexionFalsa { Servidor = p_respuesta };
            // The field stays set after a test ends, so every test here must call Servidor before
            // using the helper.
            typeof(DalrazoHelpers).GetField("gConexion", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, v_conexion);
        }

        private static int Veces(string p_texto, string p_buscado)
        {
            // Escape makes the quotes and slashes in fragments such as value='OF/1' match
            // literally, and Matches counts non-overlapping hits.
            return Regex.Matches(p_texto, Regex.Escape(p_buscado)).Count;
        }

        [Fact]
        public void GetTrazabilidadDestacaElDocumentoYNoRepiteLosConsecutivos()
        {
            // Both rows repeat OF/1 and PE/2, and the second row has a null FA pair. Each value
            // must still appear once and no value='/' may appear. class='docum' must appear four
            // times: the five distinct documents OF/1, PE/2, AL/3, FA/4 and AL/5, minus PE/2,
            // which is the requested document and gets traza_docum instead.
            Servidor(new object[] { "OF", 1m, "PE", 2m, "AL", 3m, "FA", 4m },
                     new object[] { "OF", 1m, "PE", 2m, "AL", 5m, null, null });

            string v_html = DalrazoHelpers.GetTrazabilidad("V", "PE", 2, "PED").ToString();

            Assert.StartsWith("<div class='tooltip-lg-clk'", v_html);
            Assert.Contains("<th>OFERTAS</th>", v_html);
            Assert.Contains("<th>FACTURAS</th>", v_html);
            Assert.Contains("title='Trazabilidad'", v_html);
            Assert.Equal(1, Veces(v_html, "value='OF/1'"));
            Assert.Equal(1, Veces(v_html, "value='PE/2'"));
            Assert.Equal(1, Veces(v_html, "value='AL/3'"));
            Assert.Equal(1, Veces(v_html, "value='AL/5'"));
            Assert.Equal(0, Veces(v_html, "value='/'"));
            Assert.Contains("<td class='traza_docum'><input type='button' class='popup-boton' onmousedown='window.open(\"Areas/Ventas/webForms/PedidoDetalle.aspx?ggpedtip_cod=PE&n_pedido=2\"", v_html);
            Assert.Equal(1, Veces(v_html, "traza_docum"));
            Assert.Equal(4, Veces(v_html, "class='docum'"));
        }

        [Fact]
        public void GetTrazabilidadConTablaDirectaDevuelveSoloLaTabla()
        {
            Servidor(new object[] { "OF", 1m, "PE", 2m, null, null, null, null });

            string v_html = DalrazoHelpers.GetTrazabilidad("V", "OF", 1, "OFE", tablaDirecta: true).ToString();

            Assert.StartsWith("<table class='table'>", v_html);
            Assert.EndsWith("</table>", v_html);
            Assert.StartsWith("<table class='table'>", DalrazoHelpers.GetTrazabilidad("V", "OF", null, "", tablaDirecta: true).ToString());
        }

        [Fact]
        public void GetTrazabilidadAbreUnaConexionPorPeticion()
        {
            string v_otraPeticion = null;
            // The responder starts a second GetTrazabilidad while the outer request's command is
            // running. Setting v_otraPeticion to "" first stops the nested call from starting a
            // third. Both results must contain AL/9, which comes from Fila("PE", "AL").
            Servidor(p_comando =>
            {
                if (v_otraPeticion == null)
                {
                    v_otraPeticion = "";
                    v_otraPeticion = DalrazoHelpers.GetTrazabilidad("V", "PE", 2, "PED").ToString();
                }
                return ModelosTests.Tabla(Fila("PE", "AL"));
            });

            Assert.Contains("value='AL/9'", DalrazoHelpers.GetTrazabilidad("V", "PE", 1, "PED").ToString());
            Assert.Contains("value='AL/9'", v_otraPeticion);
        }

        [Theory]
        [InlineData("OFE", "OF", "PE")]
        [InlineData("PED", "PE", "AL")]
        [InlineData("ALB", "AL", "FA")]
        [InlineData("FAC", "FA", "OF")]
        public void GetTrazabilidadDeUnaFilaSoloSeMuestraConTrazaAOtroDocumento(string p_tipoDocum, string p_propio, string p_otro)
        {
            // A row holding only the document itself must yield an empty string. Once the row also
            // links another type, that document, numbered 9, must be shown.
            Servidor(Fila(p_propio));
            Assert.Equal("", DalrazoHelpers.GetTrazabilidad("V", p_propio, 1, p_tipoDocum).ToString());

            Servidor(Fila(p_propio, p_otro));
            Assert.Contains("value='" + p_otro + "/9'", DalrazoHelpers.GetTrazabilidad("V", p_propio, 1, p_tipoDocum).ToString());
        }

        /// <summary>
        /// Fila con el documento propio (número 1) y, si se indica, otro relacionado (número 9).
        /// </summary>
        private static object[] Fila(string p_propio, string p_otro = null)
        {
            var v_fila = new object[8];
            var v_tipos = new[] { "OF", "PE", "AL", "FA" };
            // Each type's slot is its index in v_tipos times two, with the type first and the
            // number next. For example, Fila("PE", "AL") gives null, null, "PE", 1, "AL", 9, null,
            // null.
            int v_propio = System.Array.IndexOf(v_tipos, p_propio) * 2;
            v_fila[v_propio] = p_propio;
            v_fila[v_propio + 1] = 1m;
            if (p_otro != null)
            {
                int v_otro = System.Array.IndexOf(v_tipos, p_otro) * 2;
                v_fila[v_otro] = p_otro;
                v_fila[v_otro + 1] = 9m;
            }
            return v_fila;
        }
    }
}

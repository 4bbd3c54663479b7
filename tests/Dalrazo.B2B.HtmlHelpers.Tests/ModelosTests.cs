/*
 * Tests of the package wrappers and of TrazabilidadRepository on ConexionFalsa. They check the
 * stored-procedure commands these issue, including name, transaction, parameter order, direction
 * and size, and how server results map back to C# values. Tabla builds the trazabilidad result set
 * that the fake server returns.
 */
using System;
using System.Data;
using System.Linq;
using Dalrazo.b2b.models;
using Xunit;

namespace Dalrazo.B2B.HtmlHelpers.Tests
{
    public class ModelosTests
    {
        [Fact]
        public void LosPaquetesLlamanAlProcedimientoConSusArgumentosEnOrden()
        {
            var v_conexion = new ConexionFalsa();
            var v_transaccion = v_conexion.BeginTransaction();

            // Each wrapper returns the server's value unchanged; a null result comes back as null.
            v_conexion.Servidor = p_comando => "S";
            Assert.Equal("S", Cs_b2b_usmenu_pkg.USMENU_REGEN_SIEMPRE_SN(v_transaccion, "01", "02", "DEMO"));
            v_conexion.Servidor = p_comando => null;
            Assert.Null(Cs_b2b_usmenu_pkg.LOGO_OBTENER(v_transaccion, "01", "02", "DEMO"));
            Assert.Null(Param_pkg.DAME_PARAM(v_transaccion, "b2b_versionado"));
            Assert.Null(Sptraddatos_pkg.DAME_TRADUC_CAMPO(v_transaccion, "TABLA", "COLUMNA", "X1", "N", "X1", "", "", "", "", "", "", "", "", ""));

            var v_comandos = v_conexion.Comandos;
            // All four calls use the uppercase PACKAGE.PROCEDURE name, run in the given
            // transaction, and put the return value first, ahead of the arguments in declaration
            // order.
            Assert.Equal(new[] { "CS_B2B_USMENU_PKG.USMENU_REGEN_SIEMPRE_SN", "CS_B2B_USMENU_PKG.LOGO_OBTENER", "PARAM_PKG.DAME_PARAM", "SPTRADDATOS_PKG.DAME_TRADUC_CAMPO" },
                v_comandos.Select(p_comando => p_comando.CommandText));
            Assert.All(v_comandos, p_comando => Assert.Equal(CommandType.StoredProcedure, p_comando.CommandType));
            Assert.All(v_comandos, p_comando => Assert.Same(v_transaccion, p_comando.Transaction));
            Assert.All(v_comandos, p_comando => Assert.Equal(ParameterDirection.ReturnValue, p_comando.Lista.First().Direction));

            Assert.Equal(new object[] { "01", "02", "DEMO" }, v_comandos[0].Lista.Skip(1).Select(p_parametro => p_parametro.Value));
            // The return value of USMENU_REGEN_SIEMPRE_SN has size 1 and that of LOGO_OBTENER
            // 4000. The three inputs have sizes 10, 10 and 30 in both.
            Assert.Equal(new[] { 1, 10, 10, 30 }, v_comandos[0].Lista.Select(p_parametro => p_parametro.Size));
            Assert.Equal(new[] { 4000, 10, 10, 30 }, v_comandos[1].Lista.Select(p_parametro => p_parametro.Size));
            Assert.Equal(new object[] { "b2b_versionado" }, v_comandos[2].Lista.Skip(1).Select(p_parametro => p_parametro.Value));
            Assert.Equal(new object[] { "TABLA", "COLUMNA", "X1", "N", "X1", "", "", "", "", "", "", "", "", "" },
                v_comandos[3].Lista.Skip(1).Select(p_parametro => p_parametro.Value));
        }

        [Fact]
        public void TrazabilidadRepositoryDevuelveLasFilasDelServidor()
        {
            var v_conexion = new ConexionFalsa();
            v_conexion.Servidor = p_comando => Tabla(new object[] { "OF", 1m, "PE", 2m, null, null, "FA", 7m });

            // The repository manages its own connection and transaction and issues one command.
            // The null argument is sent as DBNull.Value, and the parameters are just the six
            // inputs, with no return value.
            var v_lista = new TrazabilidadRepository(v_conexion).getTrazabilidad("01", "02", "V", "PE", null, "PED");

            var v_comando = v_conexion.Comandos.Single();
            Assert.Equal("CS_B2B_TRAZAB_PKG.LISTA_TRAZABILIDAD", v_comando.CommandText);
            Assert.Equal(CommandType.StoredProcedure, v_comando.CommandType);
            Assert.Equal(new object[] { "01", "02", "V", "PE", DBNull.Value, "PED" }, v_comando.Lista.Select(p_parametro => p_parametro.Value));
            Assert.Equal(new[] { "Open", "Begin", "Commit", "Close" }, v_conexion.Sucesos);

            var v_fila = Assert.Single(v_lista);
            // The single row maps column by column to the properties, and the null columns come
            // back as null.
            Assert.Equal(new object[] { "OF", 1m, "PE", 2m, null, null, "FA", 7m },
                new object[] { v_fila.GGOFETIP_COD, v_fila.N_OFE, v_fila.GGPEDTIP_COD, v_fila.N_PEDIDO, v_fila.GGALBTIP_COD, v_fila.N_ALBARAN, v_fila.FACTUTIPO_COD, v_fila.N_FACTURA });
        }

        /// <summary>
        /// Tabla con las columnas de la trazabilidad y las filas indicadas (null pasa a DBNull).
        /// </summary>
        internal static DataTable Tabla(params object[][] p_filas)
        {
            // Columns whose name starts with N_ are decimal and the rest string. Each row gives
            // eight values in this order, with nulls swapped for DBNull.Value; for example, the
            // row used above stores DBNull in GGALBTIP_COD and N_ALBARAN.
            var v_tabla = new DataTable();
            foreach (var v_columna in new[] { "GGOFETIP_COD", "N_OFE", "GGPEDTIP_COD", "N_PEDIDO", "GGALBTIP_COD", "N_ALBARAN", "FACTUTIPO_COD", "N_FACTURA" })
                v_tabla.Columns.Add(v_columna, v_columna.StartsWith("N_") ? typeof(decimal) : typeof(string));
            foreach (var v_fila in p_filas)
                v_tabla.Rows.Add(v_fila.Select(p_valor => p_valor ?? DBNull.Value).ToArray());
            return v_tabla;
        }
    }
}

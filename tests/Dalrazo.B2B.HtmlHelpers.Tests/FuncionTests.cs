/*
 * Tests of Funcion, which turns delegate signatures or SQL-text builders into callable functions,
 * and of ConexionBd.Conectar, all run on ConexionFalsa. Each test sets Servidor to choose what the
 * fake server answers for a command, then calls the generated function. It then inspects the
 * recorded Comandos (text, type, transaction and parameters) and Sucesos (the connection and
 * transaction events, in order).
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dalrazo.B2B.HtmlHelpers.Tests
{
    public class FuncionTests
    {
        /// <summary>
        /// Row shape for typed results. The test feeds it columns NOMBRE, IMPORTE and CANTIDAD,
        /// where a decimal column fills the int? and DBNull becomes null.
        /// </summary>
        public interface IFila
        {
            string Nombre { get; }
            decimal Importe { get; }
            int? Cantidad { get; }
        }

        /// <summary>
        /// Nombre gives the procedure name. The int? return and nullable argument let tests send
        /// null and read a numeric result.
        /// </summary>
        [Nombre("PRUEBA_PKG.SUMA")]
        public delegate int? Suma(IDbTransaction p_transaccion, [NUMBER] int? p_a);

        /// <summary>
        /// A void delegate with its out parameter before the input. The generated command has no
        /// return-value parameter and keeps this order: Output, then Input.
        /// </summary>
        [Nombre("PRUEBA_PKG.SALUDO")]
        public delegate void Saludo(IDbTransaction p_transaccion, [VARCHAR2(40)] out string p_saludo, [VARCHAR2(20)] string p_nombre);

        [Fact]
        public void CrearSqlEjecutaElTextoEnLaTransaccionYDevuelveFilasTipadas()
        {
            var v_conexion = new ConexionFalsa();
            v_conexion.Servidor = p_comando =>
            {
                var v_tabla = new DataTable();
                v_tabla.Columns.Add("NOMBRE", typeof(string));
                v_tabla.Columns.Add("IMPORTE", typeof(decimal));
                v_tabla.Columns.Add("CANTIDAD", typeof(decimal));
                v_tabla.Rows.Add("uno", 1.5m, 3m);
                v_tabla.Rows.Add(DBNull.Value, 2m, DBNull.Value);
                return v_tabla;
            };
            // There are 63 string arguments after the transaction. The builder uses only a1 and
            // a63, so the resulting command text proves that both the first and the last argument
            // reach it in position.
            var v_consulta = Funcion.CrearSql<IEnumerable<IFila>, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string>(
                v_conexion, (a1, a2, a3, a4, a5, a6, a7, a8, a9, a10, a11, a12, a13, a14, a15, a16, a17, a18, a19, a20, a21, a22, a23, a24, a25, a26, a27, a28, a29, a30, a31, a32, a33, a34, a35, a36, a37, a38, a39, a40, a41, a42, a43, a44, a45, a46, a47, a48, a49, a50, a51, a52, a53, a54, a55, a56, a57, a58, a59, a60, a61, a62, a63) => "SELECT " + a1 + ", " + a63 + " FROM DUAL");

            var v_transaccion = v_conexion.BeginTransaction();
            var v_enumerable = v_consulta(v_transaccion, "v1", "v2", "v3", "v4", "v5", "v6", "v7", "v8", "v9", "v10", "v11", "v12", "v13", "v14", "v15", "v16", "v17", "v18", "v19", "v20", "v21", "v22", "v23", "v24", "v25", "v26", "v27", "v28", "v29", "v30", "v31", "v32", "v33", "v34", "v35", "v36", "v37", "v38", "v39", "v40", "v41", "v42", "v43", "v44", "v45", "v46", "v47", "v48", "v49", "v50", "v51", "v52", "v53", "v54", "v55", "v56", "v57", "v58", "v59", "v60", "v61", "v62", "v63");
            var v_filas = v_enumerable.ToList();
            // The enumerator returned by the generated query does not support Reset.
            Assert.Throws<NotSupportedException>(() => v_enumerable.GetEnumerator().Reset());

            var v_comando = v_conexion.Comandos.Single();
            Assert.Equal("SELECT v1, v63 FROM DUAL", v_comando.CommandText);
            Assert.Equal(CommandType.Text, v_comando.CommandType);
            Assert.Same(v_transaccion, v_comando.Transaction);
            Assert.Equal(2, v_filas.Count);
            Assert.Equal("uno", v_filas[0].Nombre);
            Assert.Equal(1.5m, v_filas[0].Importe);
            Assert.Equal(3, v_filas[0].Cantidad);
            // In the second row the DBNull name and quantity come back as null.
            Assert.Null(v_filas[1].Nombre);
            Assert.Null(v_filas[1].Cantidad);

            // With IDataRecord as the element type the raw records are returned, so the second
            // row's value stays DBNull.Value instead of null.
            var v_registros = Funcion.CrearSql<IEnumerable<IDataRecord>, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string>(
                v_conexion, (a1, a2, a3, a4, a5, a6, a7, a8, a9, a10, a11, a12, a13, a14, a15, a16, a17, a18, a19, a20, a21, a22, a23, a24, a25, a26, a27, a28, a29, a30, a31, a32, a33, a34, a35, a36, a37, a38, a39, a40, a41, a42, a43, a44, a45, a46, a47, a48, a49, a50, a51, a52, a53, a54, a55, a56, a57, a58, a59, a60, a61, a62, a63) => "SELECT NOMBRE FROM DUAL WHERE 'ventas@dalrazo.es' IS NOT NULL");
            Assert.Equal(new object[] { "uno", DBNull.Value }, v_registros(v_transaccion, "v1", "v2", "v3", "v4", "v5", "v6", "v7", "v8", "v9", "v10", "v11", "v12", "v13", "v14", "v15", "v16", "v17", "v18", "v19", "v20", "v21", "v22", "v23", "v24", "v25", "v26", "v27", "v28", "v29", "v30", "v31", "v32", "v33", "v34", "v35", "v36", "v37", "v38", "v39", "v40", "v41", "v42", "v43", "v44", "v45", "v46", "v47", "v48", "v49", "v50", "v51", "v52", "v53", "v54", "v55", "v56", "v57", "v58", "v59", "v60", "v61", "v62", "v63").Select(p => p[0]).ToArray());
            Assert.Equal("SELECT NOMBRE FROM DUAL WHERE 'ventas@dalrazo.es' IS NOT NULL", v_conexion.Comandos.Last().CommandText);
        }

        [Fact]
        public void CrearReutilizaElDelegadoGenerado()
        {
            var v_conexion = new ConexionFalsa();
            // Calling with the same delegate type and connection a second time returns the very
            // same instance.
            Assert.Same(Funcion.Crear<Suma>(v_conexion), Funcion.Crear<Suma>(v_conexion));
        }

        [Fact]
        public void EjecutarConfirmaOAnulaLaTransaccion()
        {
            var v_conexion = new ConexionFalsa();
            // The server result 5m is converted to the int? 5. Ejecutar surrounds the call with
            // open, begin, commit and close.
            v_conexion.Servidor = p_comando => 5m;
            Assert.Equal(5, v_conexion.Ejecutar(p_tran => Funcion.Crear<Suma>(p_tran.Connection)(p_tran, 2)));
            Assert.Equal(new[] { "Open", "Begin", "Commit", "Close" }, v_conexion.Sucesos);

            v_conexion.Sucesos.Clear();
            // When the call throws, the transaction is rolled back and the connection still
            // closed. The original exception reaches the caller with its message, and the null
            // argument was sent as DBNull.Value in the last parameter.
            v_conexion.Servidor = p_comando => { throw new InvalidOperationException("ORA-06550"); };
            var v_error = Assert.Throws<InvalidOperationException>(() => v_conexion.Ejecutar(p_tran => Funcion.Crear<Suma>(p_tran.Connection)(p_tran, null)));
            Assert.Equal("ORA-06550", v_error.Message);
            Assert.Equal(new[] { "Open", "Begin", "Rollback", "Close" }, v_conexion.Sucesos);
            Assert.Equal(DBNull.Value, v_conexion.Comandos.Last().Lista.Last().Value);
        }

        [Fact]
        public void CrearDevuelveLaSalidaDeclaradaAntesDeLaEntrada()
        {
            var v_conexion = new ConexionFalsa();
            v_conexion.Servidor = p_comando =>
            {
                // The fake server fills parameter 0 (the out) from parameter 1: with "Ana" it sets
                // "Hola Ana", which the delegate copies back into v_saludo.
                var v_parametros = p_comando.Lista.ToList();
                v_parametros[0].Value = "Hola " + v_parametros[1].Value;
                return null;
            };
            string v_saludo;
            Funcion.Crear<Saludo>(v_conexion)(v_conexion.BeginTransaction(), out v_saludo, "Ana");

            Assert.Equal("Hola Ana", v_saludo);
            Assert.Equal(new[] { ParameterDirection.Output, ParameterDirection.Input }, v_conexion.Comandos.Single().Lista.Select(p_parametro => p_parametro.Direction).ToArray());
        }

        [Fact]
        public void ConectarSinBaseDeDatosDevuelveNulo()
        {
            string v_error = null;
            // An empty database name makes Conectar return null and report the reason through the
            // callback instead of throwing.
            Assert.Null(ConexionBd.Conectar("usuario", "pass", "", p_mensaje => v_error = p_mensaje));
            Assert.Equal("No se indicó base de datos", v_error);
        }
    }
}

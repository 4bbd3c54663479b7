using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.Linq;

// Versión OleDbConnection
namespace Dalrazo.B2B.HtmlHelpers
{
    /// <summary>
    /// Proporciona métodos para conectar con la base de datos.
    /// </summary>
    public static class ConexionBd
    {
        private static Dictionary<string, Func<string, string, string, Action<string>, IDbConnection>> controladores = new Dictionary<string, Func<string, string, string, Action<string>, IDbConnection>>(StringComparer.OrdinalIgnoreCase)
        {
            { "MSDAORA.1", ConexionOleDb.Conectar },
            { "MSDAORA", ConexionOleDb.Conectar },
        };

        /// <summary>
        /// Intenta conectarse con la base de datos el usuario y contraseña especificados.
        /// </summary>
        /// <param name="p_usuario">Usuario con el que conectar.</param>
        /// <param name="p_password">Contraseña de conexión.</param>
        /// <param name="p_bd">Base de datos.</param>
        /// <param name="p_error">Acción a realizar en caso de error (opcional)</param>
        /// <returns>Objeto de tipo <see cref="IDbConnection"/> en caso de éxito, <c>null</c> en caso contrario.</returns>
        public static IDbConnection Conectar(string p_usuario, string p_password, string p_bd, Action<string> p_error = null)
        {
            if (p_error == null)
                p_error = Console.WriteLine;

            // Leer SETTING indicando el tipo de conexión a establecer
            // Si no se indica asumiremos MSDAORA.1
            Func<string, string, string, Action<string>, IDbConnection> conectar;
            var controlador = System.Configuration.ConfigurationManager.AppSettings["controlador"];
            if (string.IsNullOrEmpty(controlador))
            {
                conectar = controladores["MSDAORA.1"];
                if (conectar == null)
                {
                    Trace.WriteLine("Ningún controlador disponible");
                    p_error("Ningún controlador disponible");
                    return null;
                }
            }
            else if (!controladores.TryGetValue(controlador, out conectar))
            {
                Trace.WriteLine(string.Format("\"{0}\" no disponible. Comprueba que esté instalado en tu proyecto.", controlador));
                p_error(string.Format("\"{0}\" no disponible. Comprueba que esté instalado en tu proyecto.", controlador));
                return null;
            }
            var conexion = conectar(p_usuario, p_password, p_bd, p_error);
            Trace.WriteLineIf(conexion != null, string.Format("Conectado a {0}@{1}", p_usuario, p_bd));
            return conexion;
        }

        /// <summary>
        /// Conecta con la base de datos. En caso de error finaliza la ejecución de la aplicación.
        /// </summary>
        /// <param name="p_usuario">Usuario con el que conectar.</param>
        /// <param name="p_password">Contraseña de conexión.</param>
        /// <param name="p_bd">Base de datos.</param>
        /// <param name="p_error">Acción a realizar en caso de error (opcional)</param>
        /// <returns>Objeto de tipo <see cref="IDbConnection"/> en caso de éxito, <c>null</c> en caso contrario.</returns>
        public static IDbConnection ConectarOSalir(string p_usuario, string p_password, string p_bd, Action<string> p_error = null)
        {
            if (p_error == null)
                p_error = Console.WriteLine;

            var conexion = Conectar(p_usuario, p_password, p_bd, p_error);
            if (conexion == null)
            {
                Trace.WriteLine("Imposible conectar con la base de datos.");
                Environment.Exit(2);
                return null;
            }
            return conexion;
        }

        /// <summary>
        /// Comprueba la configuración del <see cref="IDbConnection"/> dado.
        /// </summary>
        /// <param name="p_conexion">objeto de conexión.</param>
        [Conditional("LLAMADAS_BD")]
        public static void ComprobarConfiguracionConexion(IDbConnection p_conexion)
        {
        }

        [Conditional("LLAMADAS_BD")]
        [DebuggerStepThrough]
        private static void DBMS_SESSION__SET_NLS(IDbTransaction p_transaccion, string p_param, string p_value)
        {
            if (p_transaccion == null)
                throw new ArgumentNullException("p_transaccion", "La transacción no puede ser nula");

            using (var cmd = p_transaccion.Connection.CreateCommand())
            {
                cmd.Connection = p_transaccion.Connection;
                cmd.Transaction = p_transaccion;
                cmd.CommandType = CommandType.Text;
                var parametro = new string((p_param ?? string.Empty).Where(c => char.IsLetterOrDigit(c) || c == '_').ToArray());
                var valor = (p_value ?? string.Empty).Replace("'", "''");
                cmd.CommandText = string.Format("ALTER SESSION SET {0}='{1}'", parametro, valor);

                Trace.WriteLine(string.Format(">>> ALTER SESSION SET {0}='{1}'", p_param, p_value));

                var sw = Stopwatch.StartNew();
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(string.Format("Se ha producido el siguiente error: {0}{1}{2}", Environment.NewLine, ex.Message, ex.StackTrace));
                    throw;
                }
                sw.Stop();

                Trace.WriteLine(string.Format("<<< ALTER SESSION SET {0}='{1}'   // Tiempo transcurrido: {2}", p_param, p_value, sw.Elapsed.ToString()));
            }
        }
    }

    /// <summary>
    /// Proporciona métodos para conectar con la base de datos mediante el proveedor MSDAORA.1.
    /// </summary>
    public static class ConexionOleDb
    {
        /// <summary>
        /// Intenta conectarse con la base de datos el usuario y contraseña especificados.
        /// </summary>
        /// <param name="p_usuario">Usuario con el que conectar.</param>
        /// <param name="p_password">Contraseña de conexión.</param>
        /// <param name="p_bd">Base de datos.</param>
        /// <param name="p_error">Acción a realizar en caso de error (opcional)</param>
        /// <returns>Objeto de tipo <see cref="IDbConnection"/> en caso de éxito, <c>null</c> en caso contrario.</returns>
        public static IDbConnection Conectar(string p_usuario, string p_password, string p_bd, Action<string> p_error = null)
        {
            if (p_error == null)
                p_error = Console.WriteLine;

            Trace.WriteLine("Conectando a la base de datos");

            if (string.IsNullOrEmpty(p_bd))
            {
                Trace.WriteLine("No se indicó base de datos");
                p_error("No se indicó base de datos");
                return null;
            }

            var csb = new OleDbConnectionStringBuilder();
            csb.Provider = "MSDAORA.1";
            csb["user id"] = p_usuario;
            csb["password"] = p_password;
            csb.DataSource = p_bd;
            return Conectar(csb.ConnectionString, p_error);
        }

        /// <summary>
        /// Intenta conectarse con la base de datos el usuario y contraseña especificados.
        /// </summary>
        /// <param name="p_cadenaConexion">Cadena de conexión.</param>
        /// <param name="p_usuario">Usuario con el que conectar.</param>
        /// <param name="p_password">Contraseña de conexión.</param>
        /// <param name="p_bd">Base de datos.</param>
        /// <param name="p_error">Acción a realizar en caso de error (opcional)</param>
        /// <returns>Objeto de tipo <see cref="IDbConnection"/> en caso de éxito, <c>null</c> en caso contrario.</returns>
        public static IDbConnection Conectar(string p_cadenaConexion, string p_usuario, string p_password, string p_bd, Action<string> p_error = null)
        {
            if (p_error == null)
                p_error = Console.WriteLine;

            Trace.WriteLine("Conectando a la base de datos");

            var connectionString = string.Format(p_cadenaConexion, p_usuario, p_password, p_bd);
            return Conectar(connectionString, p_error);
        }

        /// <summary>
        /// Conecta con la base de datos. En caso de error finaliza la ejecución de la aplicación.
        /// </summary>
        /// <param name="p_usuario">Usuario con el que conectar.</param>
        /// <param name="p_password">Contraseña de conexión.</param>
        /// <param name="p_bd">Base de datos.</param>
        /// <param name="p_error">Acción a realizar en caso de error (opcional)</param>
        /// <returns>Objeto de tipo <see cref="IDbConnection"/> en caso de éxito, <c>null</c> en caso contrario.</returns>
        public static IDbConnection ConectarOSalir(string p_usuario, string p_password, string p_bd, Action<string> p_error = null)
        {
            if (p_error == null)
                p_error = Console.WriteLine;

            var conexion = Conectar(p_usuario, p_password, p_bd, p_error);
            if (conexion == null)
            {
                Trace.WriteLine("Imposible conectar con la base de datos.");
                Environment.Exit(2);
                return null;
            }
            return conexion;
        }
        /// <summary>
        /// Conecta con la base de datos. En caso de error finaliza la ejecución de la aplicación.
        /// </summary>
        /// <param name="p_cadenaConexion">Cadena de conexión.</param>
        /// <param name="p_usuario">Usuario con el que conectar.</param>
        /// <param name="p_password">Contraseña de conexión.</param>
        /// <param name="p_bd">Base de datos.</param>
        /// <param name="p_error">Acción a realizar en caso de error (opcional)</param>
        /// <returns>Objeto de tipo <see cref="IDbConnection"/> en caso de éxito, <c>null</c> en caso contrario.</returns>
        public static IDbConnection ConectarOSalir(string p_cadenaConexion, string p_usuario, string p_password, string p_bd, Action<string> p_error = null)
        {
            if (p_error == null)
                p_error = Console.WriteLine;

            var conexion = Conectar(p_cadenaConexion, p_usuario, p_password, p_bd, p_error);
            if (conexion == null)
            {
                Trace.WriteLine("Imposible conectar con la base de datos.");
                Environment.Exit(2);
                return null;
            }
            return conexion;
        }

        private static IDbConnection Conectar(string p_cadenaConexion, Action<string> p_error)
        {
            var conexion = new OleDbConnection(p_cadenaConexion);
            try
            {
                conexion.Open();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("[{0}] {1}", ex.GetType().Name, ex.Message));
                conexion.Dispose();
                p_error.Invoke(ex.Message);
                return null;
            }
            conexion.Close();
            return conexion;
        }
    }
}

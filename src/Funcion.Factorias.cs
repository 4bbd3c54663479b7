using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using Dalrazo.B2B.HtmlHelpers.Bd;
using Dalrazo.B2B.HtmlHelpers.Bd.Msdaora.Descriptores;
using Dalrazo.B2B.HtmlHelpers.Bd.OleDb;
using Dalrazo.B2B.HtmlHelpers.Bd.OleDb.Descriptores;

namespace Dalrazo.B2B.HtmlHelpers
{
    public static partial class Funcion
    {
        /// <summary>
        /// Fila devuelta por una consulta SQL sin tipo de elemento propio.
        /// </summary>
        public interface IProxyDataRecord
        {
            /// <summary>
            /// Registro de datos de la fila actual.
            /// </summary>
            IDataRecord DataRecord { get; }
        }

        /// <summary>
        /// Factorías de delegados por tipo de conexión: la primera para procedimientos almacenados y
        /// la segunda para texto SQL.
        /// </summary>
        private static readonly Dictionary<string, Func<Type, Config, Delegate>[]> factorias = CrearFactorias();

        /// <summary>
        /// Delegados ya generados.
        /// </summary>
        private static readonly Dictionary<ClaveCache, Delegate>[] cache = { new Dictionary<ClaveCache, Delegate>(), new Dictionary<ClaveCache, Delegate>() };

        /// <summary>
        /// Crea un delegado que invoca al procedimiento almacenado que indica su atributo
        /// <see cref="NombreAttribute"/> (o su nombre).
        /// </summary>
        /// <typeparam name="TDelegado">Tipo del delegado; su primer parámetro es la transacción.</typeparam>
        /// <param name="p_conexion">Conexión con la base de datos.</param>
        /// <param name="p_config">Configuración (opcional).</param>
        public static TDelegado Crear<TDelegado>(IDbConnection p_conexion, Config p_config = null) where TDelegado : class
        {
            if (p_conexion == null)
                throw new ArgumentNullException("p_conexion");

            return (TDelegado)(object)Obtener(0, typeof(TDelegado), p_config ?? Config.Predeterminada);
        }

        /// <summary>
        /// Crea un delegado que ejecuta el texto SQL que recibe tras la transacción.
        /// </summary>
        private static Delegate CrearSql<TResultado>(IDbConnection p_conexion, Type p_tipoDelegado, Config p_config)
        {
            return Obtener(1, p_tipoDelegado, p_config);
        }

        /// <summary>
        /// Obtiene del cache, o genera con la factoría del tipo de conexión, el delegado indicado.
        /// </summary>
        private static Delegate Obtener(int p_factoria, Type p_tipoDelegado, Config p_config)
        {
            var v_tipoConexion = ConfigurationManager.AppSettings["controlador"];
            if (string.IsNullOrEmpty(v_tipoConexion))
                v_tipoConexion = "MSDAORA.1";

            Func<Type, Config, Delegate>[] v_factorias;
            if (!factorias.TryGetValue(v_tipoConexion, out v_factorias))
                throw new NotSupportedException(string.Format("No hay factoría de funciones para el tipo de conexión \"{0}\".", v_tipoConexion));

            var v_clave = new ClaveCache { TipoConexion = v_tipoConexion, TipoDelegado = p_tipoDelegado, Traza = p_config.Traza };
            lock (cache)
            {
                Delegate v_delegado;
                if (!cache[p_factoria].TryGetValue(v_clave, out v_delegado))
                {
                    v_delegado = v_factorias[p_factoria](p_tipoDelegado, p_config);
                    cache[p_factoria].Add(v_clave, v_delegado);
                }
                return v_delegado;
            }
        }

        /// <summary>
        /// Registra las factorías de cada tipo de conexión con sus descriptores de tipos.
        /// </summary>
        private static Dictionary<string, Func<Type, Config, Delegate>[]> CrearFactorias()
        {
            var v_tipos = new Dictionary<Type, IDescriptorTipo>
            {
                { typeof(bool), new DescriptorBoolean() }, { typeof(bool?), new DescriptorBooleanNulable() },
                { typeof(DateTime), new DescriptorDateTime() }, { typeof(DateTime?), new DescriptorDateTimeNulable() },
                { typeof(decimal), new DescriptorDecimal() }, { typeof(decimal?), new DescriptorDecimalNulable() },
                { typeof(double), new DescriptorDouble() }, { typeof(double?), new DescriptorDoubleNulable() },
                { typeof(short), new DescriptorInt16() }, { typeof(short?), new DescriptorInt16Nulable() },
                { typeof(int), new DescriptorInt32() }, { typeof(int?), new DescriptorInt32Nulable() },
                { typeof(long), new DescriptorInt64() }, { typeof(long?), new DescriptorInt64Nulable() },
                { typeof(float), new DescriptorSingle() }, { typeof(float?), new DescriptorSingleNulable() },
                { typeof(ushort), new DescriptorUInt16() }, { typeof(ushort?), new DescriptorUInt16Nulable() },
                { typeof(uint), new DescriptorUInt32() }, { typeof(uint?), new DescriptorUInt32Nulable() },
                { typeof(ulong), new DescriptorUInt64() }, { typeof(ulong?), new DescriptorUInt64Nulable() },
                { typeof(string), new DescriptorMsdaoraString() },
            };

            var v_factorias = new Dictionary<string, Func<Type, Config, Delegate>[]>(StringComparer.OrdinalIgnoreCase);
            foreach (var v_tipoConexion in new[] { "MSDAORA.1", "MSDAORA" })
                v_factorias.Add(v_tipoConexion, new[] { FactoriaMetodosOleDb.CrearFactoria(v_tipos, v_tipoConexion), FactoriaMetodosOleDb.CrearFactoriaSql(v_tipos, v_tipoConexion) });
            return v_factorias;
        }

        /// <summary>
        /// Ejecuta una función dentro de una transacción: abre la conexión, inicia la transacción,
        /// ejecuta la función, confirma y cierra. Ante un error deshace la transacción y lo propaga.
        /// </summary>
        /// <param name="p_conexion">Conexión con la base de datos.</param>
        /// <param name="p_funcion">Función a ejecutar con la transacción.</param>
        public static TResultado Ejecutar<TResultado>(this IDbConnection p_conexion, Func<IDbTransaction, TResultado> p_funcion)
        {
            p_conexion.Open();
            var v_transaccion = p_conexion.BeginTransaction();
            try
            {
                var v_resultado = p_funcion(v_transaccion);
                v_transaccion.Commit();
                return v_resultado;
            }
            catch
            {
                v_transaccion.Rollback();
                throw;
            }
            finally
            {
                v_transaccion.Dispose();
                p_conexion.Close();
            }
        }
    }
}

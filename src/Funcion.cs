/*
 * Turns a caller-supplied function that builds SQL text from 63 arguments into a delegate that
 * also takes an IDbTransaction, runs that text and returns a typed result. CrearSql checks the
 * connection, picks a Config (Predeterminada when none is given) and obtains, once, an inner
 * delegate of shape (transaction, sql) from the two-argument CrearSql overload. The returned
 * lambda rebuilds the SQL on every call and hands it to that inner delegate. Config carries the
 * trace flag, and ClaveCache is a value-equal key made of connection type, delegate type and trace
 * flag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Dalrazo.B2B.HtmlHelpers
{
    /// <summary>
    /// Clase que abstrae la llamada a un procedimiento almacenado PL/SQL.
    /// </summary>
    public static partial class Funcion
    {
        /// <summary>
        /// Configuración para los delegates que se refieren a procedimientos almacenados.
        /// </summary>
        public class Config
        {
            /// <summary>
            /// Set only by the private constructor, so callers can only choose one of the two
            /// shared instances declared below.
            /// </summary>
            public bool Traza { get; private set; }

            private Config(bool p_traza)
            {
                this.Traza = p_traza;
            }

            /// <summary>
            /// Used by CrearSql whenever p_config is null; tracing is on.
            /// </summary>
            public static readonly Config Predeterminada = new Config(p_traza: true);

            /// <summary>
            /// Same as Predeterminada but with tracing off.
            /// </summary>
            public static readonly Config SinTraza = new Config(p_traza: false);
        }

        /// <summary>
        /// Clave para el cache.
        /// </summary>
        private struct ClaveCache
        {
            /// <summary>
            /// The three fields together form the key: two keys are equal only when all three
            /// match, so the same delegate type with tracing on and with tracing off gives two
            /// distinct keys.
            /// </summary>
            public string TipoConexion;
            public Type TipoDelegado;
            public bool Traza;

            /// <summary>
            /// Sobrecargado.
            /// </summary>
            public override bool Equals(object p_otro)
            {
                // Anything that is not a ClaveCache, including null, is never equal.
                if (p_otro == null || GetType() != p_otro.GetType())
                    return false;

                // The type check above guarantees that this unboxing cast succeeds.
                var v_clave = (ClaveCache)p_otro;

                // The static String.Equals and Object.Equals forms treat two null fields as equal
                // instead of throwing.
                return String.Equals(TipoConexion, v_clave.TipoConexion) &&
                    Object.Equals(TipoDelegado, v_clave.TipoDelegado) &&
                    Traza == v_clave.Traza;
            }

            /// <summary>
            /// Sobrecargado.
            /// </summary>
            public override int GetHashCode()
            {
                // XOR of the three field hashes; keys that are equal under Equals have equal field
                // hashes and so the same result.
                return TipoConexion.GetHashCode() ^
                    TipoDelegado.GetHashCode() ^
                    Traza.GetHashCode();
            }
        }

        #region _Func<...>
        /// <summary>
        /// Método que permite generar un delegé pero sin referenciar un procedimiento en BD sino el texto.
        /// </summary>
        public static _Func<IDbTransaction, TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TArg7, TArg8, TArg9, TArg10, TArg11, TArg12, TArg13, TArg14, TArg15, TArg16, TArg17, TArg18, TArg19, TArg20, TArg21, TArg22, TArg23, TArg24, TArg25, TArg26, TArg27, TArg28, TArg29, TArg30, TArg31, TArg32, TArg33, TArg34, TArg35, TArg36, TArg37, TArg38, TArg39, TArg40, TArg41, TArg42, TArg43, TArg44, TArg45, TArg46, TArg47, TArg48, TArg49, TArg50, TArg51, TArg52, TArg53, TArg54, TArg55, TArg56, TArg57, TArg58, TArg59, TArg60, TArg61, TArg62, TArg63, TResultado> CrearSql<TResultado, TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TArg7, TArg8, TArg9, TArg10, TArg11, TArg12, TArg13, TArg14, TArg15, TArg16, TArg17, TArg18, TArg19, TArg20, TArg21, TArg22, TArg23, TArg24, TArg25, TArg26, TArg27, TArg28, TArg29, TArg30, TArg31, TArg32, TArg33, TArg34, TArg35, TArg36, TArg37, TArg38, TArg39, TArg40, TArg41, TArg42, TArg43, TArg44, TArg45, TArg46, TArg47, TArg48, TArg49, TArg50, TArg51, TArg52, TArg53, TArg54, TArg55, TArg56, TArg57, TArg58, TArg59, TArg60, TArg61, TArg62, TArg63> (
            IDbConnection p_conexion,
            _Func<TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TArg7, TArg8, TArg9, TArg10, TArg11, TArg12, TArg13, TArg14, TArg15, TArg16, TArg17, TArg18, TArg19, TArg20, TArg21, TArg22, TArg23, TArg24, TArg25, TArg26, TArg27, TArg28, TArg29, TArg30, TArg31, TArg32, TArg33, TArg34, TArg35, TArg36, TArg37, TArg38, TArg39, TArg40, TArg41, TArg42, TArg43, TArg44, TArg45, TArg46, TArg47, TArg48, TArg49, TArg50, TArg51, TArg52, TArg53, TArg54, TArg55, TArg56, TArg57, TArg58, TArg59, TArg60, TArg61, TArg62, TArg63, string> p_sql,
            Config p_config = null
        )
        {
            // Inner delegate captured by the returned lambda, so it is built once per CrearSql
            // call and not once per invocation.
            Delegate v_delegado;

            // Checked before any delegate is built, so the error appears at creation time rather
            // than on first execution.
            if (p_conexion == null)
                throw new ArgumentNullException("p_conexion");

            // A null config falls back to the traced default: CrearSql(conexion, sql) behaves like
            // passing Config.Predeterminada.
            p_config = p_config ?? Config.Predeterminada;

            // Exact type match only: a TResultado of List<IDataRecord> or IEnumerable<IDataReader>
            // takes the else branch.
            if (typeof(TResultado) == typeof(IEnumerable<IDataRecord>))
            {
                // For record sequences the inner delegate is asked for IProxyDataRecord items
                // instead, and the wrapper below unwraps them.
                v_delegado = CrearSql<IEnumerable<IProxyDataRecord>>(p_conexion, typeof(_Func<IDbTransaction, string, IEnumerable<IProxyDataRecord>>), p_config);

                // The returned lambda takes the transaction first; the other 63 arguments go
                // unchanged to p_sql.
                return
                    (IDbTransaction p_transaccion, TArg1 p_arg1, TArg2 p_arg2, TArg3 p_arg3, TArg4 p_arg4, TArg5 p_arg5, TArg6 p_arg6, TArg7 p_arg7, TArg8 p_arg8, TArg9 p_arg9, TArg10 p_arg10, TArg11 p_arg11, TArg12 p_arg12, TArg13 p_arg13, TArg14 p_arg14, TArg15 p_arg15, TArg16 p_arg16, TArg17 p_arg17, TArg18 p_arg18, TArg19 p_arg19, TArg20 p_arg20, TArg21 p_arg21, TArg22 p_arg22, TArg23 p_arg23, TArg24 p_arg24, TArg25 p_arg25, TArg26 p_arg26, TArg27 p_arg27, TArg28 p_arg28, TArg29 p_arg29, TArg30 p_arg30, TArg31 p_arg31, TArg32 p_arg32, TArg33 p_arg33, TArg34 p_arg34, TArg35 p_arg35, TArg36 p_arg36, TArg37 p_arg37, TArg38 p_arg38, TArg39 p_arg39, TArg40 p_arg40, TArg41 p_arg41, TArg42 p_arg42, TArg43 p_arg43, TArg44 p_arg44, TArg45 p_arg45, TArg46 p_arg46, TArg47 p_arg47, TArg48 p_arg48, TArg49 p_arg49, TArg50 p_arg50, TArg51 p_arg51, TArg52 p_arg52, TArg53 p_arg53, TArg54 p_arg54, TArg55 p_arg55, TArg56 p_arg56, TArg57 p_arg57, TArg58 p_arg58, TArg59 p_arg59, TArg60 p_arg60, TArg61 p_arg61, TArg62 p_arg62, TArg63 p_arg63) =>
                    {
                        // The SQL text is rebuilt from each call's own arguments, so p_sql runs
                        // once per invocation.
                        var v_sql = p_sql(p_arg1, p_arg2, p_arg3, p_arg4, p_arg5, p_arg6, p_arg7, p_arg8, p_arg9, p_arg10, p_arg11, p_arg12, p_arg13, p_arg14, p_arg15, p_arg16, p_arg17, p_arg18, p_arg19, p_arg20, p_arg21, p_arg22, p_arg23, p_arg24, p_arg25, p_arg26, p_arg27, p_arg28, p_arg29, p_arg30, p_arg31, p_arg32, p_arg33, p_arg34, p_arg35, p_arg36, p_arg37, p_arg38, p_arg39, p_arg40, p_arg41, p_arg42, p_arg43, p_arg44, p_arg45, p_arg46, p_arg47, p_arg48, p_arg49, p_arg50, p_arg51, p_arg52, p_arg53, p_arg54, p_arg55, p_arg56, p_arg57, p_arg58, p_arg59, p_arg60, p_arg61, p_arg62, p_arg63);
                        var v_metodo = (_Func<IDbTransaction, string, IEnumerable<IProxyDataRecord>>)v_delegado;

                        // Select is deferred: each DataRecord is read from its proxy only as the
                        // caller enumerates.
                        IEnumerable<IDataRecord> v_resultado = v_metodo(p_transaccion, v_sql).Select(p => p.DataRecord);

                        // The cast goes through object because the compiler cannot convert
                        // IEnumerable<IDataRecord> to an unconstrained TResultado; at run time the
                        // types match because of the check at the top of this branch.
                        return (TResultado)(object)v_resultado;
                    };
            }
            else
            {
                // Any other result type is requested directly with the matching (transaction, sql)
                // delegate type.
                v_delegado = CrearSql<TResultado>(p_conexion, typeof(_Func<IDbTransaction, string, TResultado>), p_config);

                return
                    (IDbTransaction p_transaccion, TArg1 p_arg1, TArg2 p_arg2, TArg3 p_arg3, TArg4 p_arg4, TArg5 p_arg5, TArg6 p_arg6, TArg7 p_arg7, TArg8 p_arg8, TArg9 p_arg9, TArg10 p_arg10, TArg11 p_arg11, TArg12 p_arg12, TArg13 p_arg13, TArg14 p_arg14, TArg15 p_arg15, TArg16 p_arg16, TArg17 p_arg17, TArg18 p_arg18, TArg19 p_arg19, TArg20 p_arg20, TArg21 p_arg21, TArg22 p_arg22, TArg23 p_arg23, TArg24 p_arg24, TArg25 p_arg25, TArg26 p_arg26, TArg27 p_arg27, TArg28 p_arg28, TArg29 p_arg29, TArg30 p_arg30, TArg31 p_arg31, TArg32 p_arg32, TArg33 p_arg33, TArg34 p_arg34, TArg35 p_arg35, TArg36 p_arg36, TArg37 p_arg37, TArg38 p_arg38, TArg39 p_arg39, TArg40 p_arg40, TArg41 p_arg41, TArg42 p_arg42, TArg43 p_arg43, TArg44 p_arg44, TArg45 p_arg45, TArg46 p_arg46, TArg47 p_arg47, TArg48 p_arg48, TArg49 p_arg49, TArg50 p_arg50, TArg51 p_arg51, TArg52 p_arg52, TArg53 p_arg53, TArg54 p_arg54, TArg55 p_arg55, TArg56 p_arg56, TArg57 p_arg57, TArg58 p_arg58, TArg59 p_arg59, TArg60 p_arg60, TArg61 p_arg61, TArg62 p_arg62, TArg63 p_arg63) =>
                    {
                        var v_sql = p_sql(p_arg1, p_arg2, p_arg3, p_arg4, p_arg5, p_arg6, p_arg7, p_arg8, p_arg9, p_arg10, p_arg11, p_arg12, p_arg13, p_arg14, p_arg15, p_arg16, p_arg17, p_arg18, p_arg19, p_arg20, p_arg21, p_arg22, p_arg23, p_arg24, p_arg25, p_arg26, p_arg27, p_arg28, p_arg29, p_arg30, p_arg31, p_arg32, p_arg33, p_arg34, p_arg35, p_arg36, p_arg37, p_arg38, p_arg39, p_arg40, p_arg41, p_arg42, p_arg43, p_arg44, p_arg45, p_arg46, p_arg47, p_arg48, p_arg49, p_arg50, p_arg51, p_arg52, p_arg53, p_arg54, p_arg55, p_arg56, p_arg57, p_arg58, p_arg59, p_arg60, p_arg61, p_arg62, p_arg63);
                        var v_metodo = (_Func<IDbTransaction, string, TResultado>)v_delegado;
                        // The inner delegate's result is returned as is, with no conversion.
                        return v_metodo(p_transaccion, v_sql);
                    };
            }
        }

        #endregion
    }
}

/*
 * Turns delegate types into working database calls made through ADO.NET interfaces on Oracle. If a
 * delegate returns IEnumerable<T>, the generated call runs a stored procedure, or SQL text through
 * the Sql factory, and streams its rows through two classes built in a run-only dynamic assembly:
 * an enumerator, and a row class that implements T. Any other delegate becomes one
 * stored-procedure call with ExecuteNonQuery. Each generated call takes an IDbTransaction as its
 * first argument and uses that transaction's connection. IDescriptorTipo entries, looked up by
 * .NET type, decide how each argument and column is bound, converted and written to Trace.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using PropertyAttributes = System.Reflection.PropertyAttributes;
using System.Runtime.InteropServices;
using Dalrazo.B2B.HtmlHelpers.Bd.Expresiones;
using Dalrazo.B2B.HtmlHelpers.Bd.Sentencias;

namespace Dalrazo.B2B.HtmlHelpers.Bd.OracleClient
{
    /// <summary>
    /// Static factory class with no fields, so nothing is shared between generated delegates except
    /// the descriptor dictionary each factory closure captures.
    /// </summary>
    static class FactoriaMetodosOracleClient
    {
        /// <summary>
        /// Written into the OracleDbType property of the output cursor parameter in MoveNext. It is
        /// kept as a plain int, like the Oracle types in this file, which are resolved by name
        /// through Type.GetType and not referenced at compile time.
        /// </summary>
        private const int OracleDbTypeRefCursor = 121;

        /// <summary>
        /// Returns a closure that captures the descriptor map. Each call to the closure with a
        /// delegate type and a Funcion.Config builds a new delegate through Crear, and nothing is
        /// cached here, so asking twice for the same delegate type builds its code twice.
        /// </summary>
        public static Func<Type, Funcion.Config, Delegate> CrearFactoria(IDictionary<Type, IDescriptorTipo> p_tipos, string p_tipoConexion)
        {
            return (p_tipoDelegado, p_config) => Crear(p_tipos, p_tipoDelegado, p_config, p_tipoConexion);
        }

        /// <summary>
        /// Chooses the generation path from the delegate's Invoke signature and returns a delegate
        /// of exactly p_tipoDelegado. The stored procedure's name is NombreAttribute.Nombre when
        /// the delegate type carries that attribute, and the delegate type's simple name otherwise;
        /// for example, a delegate ListarClientes without the attribute calls a procedure named
        /// "ListarClientes".
        /// </summary>
        private static Delegate Crear(IDictionary<Type, IDescriptorTipo> p_tipos, Type p_tipoDelegado, Funcion.Config p_config, string p_tipoConexion)
        {
            // A delegate's signature lives on its Invoke method. Its parameters become the call's
            // arguments and its return type picks the path below.
            MethodInfo v_especificacionMetodo = p_tipoDelegado.GetMethod("Invoke");
            // Only attributes declared on the delegate type itself are read (inherit is false).
            // SingleOrDefault returns null when there is none and throws when more than one is
            // found.
            NombreAttribute v_nombreAttribute = (NombreAttribute)p_tipoDelegado.GetCustomAttributes(typeof(NombreAttribute), false).SingleOrDefault();
            string v_nombreFuncion = v_nombreAttribute != null ? v_nombreAttribute.Nombre : p_tipoDelegado.Name;
            // The return type matters on both paths: on the enumerable path it provides the row
            // interface, and on the non-query path a non-void type adds a ReturnValue parameter.
            Type v_tipoResultado = v_especificacionMetodo.ReturnType;
            ParameterInfo[] v_parametros = v_especificacionMetodo.GetParameters();
            MetodoDinamico v_metodoDinamico;
            // Only a constructed IEnumerable<> passes this test. A return type such as List<T> or
            // IList<T> is generic but has a different definition, so it falls through to the
            // non-query path.
            if (v_tipoResultado.IsGenericType && v_tipoResultado.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                v_metodoDinamico = CrearMetodoEnumerable(p_tipos, v_nombreFuncion, p_tipoDelegado, v_especificacionMetodo, v_tipoResultado, v_parametros, p_config);
            else
                v_metodoDinamico = CrearMetodoNonQuery(p_tipos, v_nombreFuncion, v_especificacionMetodo, v_parametros, p_config);
            // The dynamic method was described from this same Invoke MethodInfo, so the delegate
            // it produces has p_tipoDelegado's parameter list and return type.
            Delegate v_delegado = v_metodoDinamico.GenerarDelegado(p_tipoDelegado);
            return v_delegado;
        }

        /// <summary>
        /// Same shape as CrearFactoria, but the closure builds delegates that run SQL text passed
        /// as the second argument instead of calling a procedure by name.
        /// </summary>
        public static Func<Type, Funcion.Config, Delegate> CrearFactoriaSql(IDictionary<Type, IDescriptorTipo> p_tipos, string p_tipoConexion)
        {
            // The captured p_tipos is reused by every delegate this closure builds.
            return (p_tipoDelegado, p_config) => CrearSql(p_tipos, p_tipoDelegado, p_config, p_tipoConexion);
        }

        /// <summary>
        /// Unlike Crear, it does not read NombreAttribute, because the SQL comes from the caller at
        /// run time. Delegates returning IEnumerable&lt;T&gt; get the reader-based enumerator from
        /// CrearMetodoEnumerableSql.
        /// </summary>
        private static Delegate CrearSql(IDictionary<Type, IDescriptorTipo> p_tipos, Type p_tipoDelegado, Funcion.Config p_config, string p_tipoConexion)
        {
            MethodInfo v_especificacionMetodo = p_tipoDelegado.GetMethod("Invoke");
            Type v_tipoResultado = v_especificacionMetodo.ReturnType;
            ParameterInfo[] v_parametros = v_especificacionMetodo.GetParameters();
            MetodoDinamico v_metodoDinamico;
            if (v_tipoResultado.IsGenericType && v_tipoResultado.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                v_metodoDinamico = CrearMetodoEnumerableSql(p_tipos, p_tipoDelegado, v_especificacionMetodo, v_tipoResultado, v_parametros, p_config);
            else
                throw new NotImplementedException();
            Delegate v_delegado = v_metodoDinamico.GenerarDelegado(p_tipoDelegado);
            return v_delegado;
        }

        /// <summary>
        /// Finds the descriptor for a .NET type. ref and out parameters report T&amp; as their
        /// type, so the element type is used instead; for example, an out int parameter looks up
        /// typeof(int). A type missing from p_tipos makes the dictionary indexer throw, and because
        /// every caller does the lookup while building, that error appears when the delegate is
        /// created, not when it runs.
        /// </summary>
        private static IDescriptorTipo ObtenerDescriptor(IDictionary<Type, IDescriptorTipo> p_tipos, Type p_tipo)
        {
            if (p_tipo.IsByRef)
                p_tipo = p_tipo.GetElementType();
            // Descriptors are keyed by exact type, so int and int? need separate entries.
            IDescriptorTipo v_descriptor = p_tipos[p_tipo];
            return v_descriptor;
        }

        /// <summary>
        /// Builds the stored-procedure result path in a new dynamic assembly named after the
        /// delegate. Control runs from the outside in: CrearTipoElemento defines the row class, its
        /// callback passes the row type to CrearTipoEnumerador, and that callback receives the
        /// enumerator type and builds the delegate body. The body only returns a new enumerator
        /// holding the call's arguments, so invoking the delegate touches no database; work starts
        /// on the first MoveNext.
        /// </summary>
        private static MetodoDinamico CrearMetodoEnumerable(IDictionary<Type, IDescriptorTipo> p_tipos,
            string p_nombreFuncion, Type p_tipoDelegado, MethodInfo p_especificacionMetodo,
            Type p_tipoResultado, ParameterInfo[] p_parametros, Funcion.Config p_config)
        {
            // AssemblyBuilderAccess.Run keeps the assembly in memory for execution only. Each call
            // creates a new assembly, even for a delegate type that was seen before.
            Ensamblado v_ensamblado = new Ensamblado(p_tipoDelegado.Name + "_Ensamblado", AssemblyBuilderAccess.Run);
            // The row class and the enumerator class are both defined in this one module.
            Modulo v_modulo = v_ensamblado.DefinirModulo(p_tipoDelegado.Name + "_Modulo");
            // Assigned only inside the innermost callback. The method returns whatever it holds
            // after Generar, so the result is null unless both callbacks have run by then.
            MetodoDinamico v_metodoDinamico = null;
            // The row type must exist before the enumerator, because MoveNext constructs row
            // instances. That is why the enumerator is built inside the row type's callback, not
            // beside it.
            CrearTipoElemento(v_modulo, p_tipoDelegado, p_tipoResultado, p_config,
                p_callback: p_tipoElemento => CrearTipoEnumerador(p_tipos, v_modulo, p_nombreFuncion, p_tipoDelegado, p_parametros,
                    p_tipoResultado, p_tipoElemento, p_config, p_callback: p_tipoEnumerador =>
                    {
                        // DefaultIfEmpty on an empty sequence yields one element, so the array
                        // begins with a ParametroTransaccion followed by the other delegate
                        // parameters. For Invoke(IDbTransaction t, int id, string name) it holds
                        // three entries in that order, which matches the enumerator constructor's
                        // parameter list.
                        IParametro[] v_parametros =
                           Enumerable.Empty<IParametro>()
                           .DefaultIfEmpty(new ParametroTransaccion())
                           .Concat(
                               p_especificacionMetodo.GetParameters().Skip(1)
                                   .Select(p_info => Expresion.Parametro(p_info))
                                   .Cast<IParametro>()
                           ).ToArray();
                        // The body ignores p_this and just constructs the enumerator. The
                        // enumerator also implements IEnumerable<T>, so it serves directly as the
                        // delegate's return value.
                        v_metodoDinamico = new MetodoDinamico(p_especificacionMetodo, p_this =>
                        {
                            // Expresion.Instancia receives the enumerator Type and the argument
                            // list, so the arguments must line up with that type's constructor
                            // parameters one to one.
                            return Sentencia.Return(Expresion.Instancia(p_tipoEnumerador, v_parametros));
                        });
                    })
            );
            // Called after every type and member has been described. The returned MetodoDinamico
            // refers to the enumerator type produced by this assembly.
            v_ensamblado.Generar();
            // Everything that MoveNext needs is stored in the instance, so the delegate returned
            // from this method keeps no per-call state.
            return v_metodoDinamico;
        }

        /// <summary>
        /// Defines the public sealed class handed back to callers, which implements
        /// IEnumerator&lt;T&gt;, IEnumerator, IEnumerable&lt;T&gt;, IEnumerable and IDisposable in
        /// one object. It keeps each delegate argument in a field named after the parameter with a
        /// trailing underscore, plus fields for the state, the current row, the command, the ref
        /// cursor and the reader. MoveNext fills those fields lazily and Dispose releases them.
        /// p_callback goes to DefinirTipo and is how the finished type reaches the caller.
        /// </summary>
        private static void CrearTipoEnumerador(IDictionary<Type, IDescriptorTipo> p_tipos,
            Modulo p_modulo, string p_nombreFuncion, Type p_tipoDelegado, ParameterInfo[] p_parametros,
            Type p_tipoResultado, Type p_tipoElemento, Funcion.Config p_config, Action<Type> p_callback)
        {
            // T is the single generic argument of the IEnumerable<T> return type; the same
            // argument closes IEnumerable<T> on the next line.
            Type v_tipoEnumerator = typeof(IEnumerator<>).MakeGenericType(p_tipoResultado.GetGenericArguments());
            Type v_tipoEnumerable = typeof(IEnumerable<>).MakeGenericType(p_tipoResultado.GetGenericArguments());
            // Both the enumerator and the enumerable interfaces are listed, which lets one object
            // play both roles, and IDisposable gives foreach a place to release the database
            // objects.
            Type[] v_interfaces = { v_tipoEnumerator, typeof(IEnumerator), v_tipoEnumerable, typeof(IEnumerable), typeof(IDisposable) };
            // Public, sealed, derived directly from object; the name is the delegate type's name
            // plus "_Enumerador".
            Tipo v_enumerador = p_modulo.DefinirTipo(p_tipoDelegado.Name + "_Enumerador", TypeAttributes.Public | TypeAttributes.Sealed | TypeAttributes.AutoClass, typeof(object), v_interfaces, p_callback);
            // One field per delegate parameter, in parameter order and including the transaction
            // at index 0. MoveNext relies on index 0 being the transaction and on this order when
            // it binds the procedure arguments.
            Campo[] v_campos = p_parametros.Select(p_parametro => v_enumerador.DefinirCampo(p_parametro.Name + "_", p_parametro.ParameterType, FieldAttributes.Private)).ToArray();
            // estado_ is 0 until the first MoveNext has opened the cursor, and 1 from then on.
            Campo v_estado = v_enumerador.DefinirCampo("estado_", typeof(System.Int32), FieldAttributes.Private);
            // Element type of current_, the same T the row class implements.
            Type v_tipoElementos = p_tipoResultado.GetGenericArguments()[0];
            Campo v_current = v_enumerador.DefinirCampo("current_", v_tipoElementos, FieldAttributes.Private);
            // The command is kept in a field because MoveNext's locals last only one call, and
            // Dispose needs the command to release it.
            Campo v_comando = v_enumerador.DefinirCampo("command_", typeof(IDbCommand), FieldAttributes.Private);
            // Resolved by assembly-qualified name at generation time. Type.GetType returns null
            // instead of throwing when the assembly or type cannot be found.
            Type v_tipoOracleRefCursor = Type.GetType("Oracle.ManagedDataAccess.Types.OracleRefCursor,Oracle.ManagedDataAccess");
            Campo v_oracleRefCursor = v_enumerador.DefinirCampo("oracleRefCursor_", v_tipoOracleRefCursor, FieldAttributes.Private);
            // The reader obtained from the ref cursor; each later MoveNext advances this same
            // reader.
            Campo v_dataReader = v_enumerador.DefinirCampo("dataReader_", typeof(IDataReader), FieldAttributes.Private);
            // MethodAttributes.FamANDAssem | Family is 2 | 4 = 6, the same bits as Public, so this
            // constructor and the public methods below are public. Each argument is read from slot
            // Position + 1, because slot 0 of an instance method holds this. Every bookkeeping
            // field starts at 0 or null, so a new instance begins with no open command.
            Constructor v_constructor = new Constructor(MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.HideBySig,
                CallingConventions.Standard, v_enumerador.builder, p_parametros.Select(p_parametro => p_parametro.ParameterType).ToArray(), p_this => Sentencia.Luego(
                Sentencia.Luego(
                Sentencia.Luego(
                Sentencia.Luego(
                Sentencia.Luego(
                Sentencia.Luego(
                Sentencia.Luego(
                Sentencia.Nop(),
                    p_parametros.Zip(v_campos, (p_parametro, p_campo) => Sentencia.Asignacion(Expresion.Campo(p_this, p_campo), Expresion.Parametro(p_parametro, p_parametro.Position + 1)))
                ), Sentencia.Asignacion(Expresion.Campo(p_this, v_estado), Expresion.Entero(0))
                ), Sentencia.Asignacion(Expresion.Campo(p_this, v_current), Expresion.Nulo)
                ), Sentencia.Asignacion(Expresion.Campo(p_this, v_comando), Expresion.Nulo)
                ), Sentencia.Asignacion(Expresion.Campo(p_this, v_oracleRefCursor), Expresion.Nulo)
                ), Sentencia.Asignacion(Expresion.Campo(p_this, v_dataReader), Expresion.Nulo)
                ),
            Sentencia.Return()
            ));
            // The constructor is inserted first; the typed GetEnumerator below refers to it to
            // build new enumerators.
            v_enumerador.Insertar(v_constructor);
            // Explicit implementation of the non-generic IEnumerator.Current: private, final,
            // virtual, with VtableLayoutMask (the NewSlot bit, 0x100), and tied to the interface
            // getter by Sobrecarga. It returns the same current_ field as the typed getter.
            v_enumerador.Insertar(new Propiedad("Current", PropertyAttributes.None, new Metodo("get_Current", MethodAttributes.Private | MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.VtableLayoutMask | MethodAttributes.SpecialName,
                typeof(object), DefinicionParametroMetodo.ParametrosVacios, p_this => Sentencia.Return(Expresion.Campo(p_this, v_current))).Sobrecarga(typeof(IEnumerator).GetProperty("Current").GetGetMethod())));
            // Reset always throws NotSupportedException, because an IDataReader only moves
            // forward. To read again, a caller has to obtain a new enumerator.
            v_enumerador.Insertar(new Metodo("Reset", MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.VtableLayoutMask, typeof(void), DefinicionParametroMetodo.ParametrosVacios, p_this => Sentencia.Luego(
                Sentencia.Throw(typeof(NotSupportedException)),
            Sentencia.Return()
            )));
            // Typed IEnumerator<T>.Current. It is null before the first successful MoveNext, and
            // after the last row it still holds that row, because MoveNext returns false without
            // clearing current_.
            v_enumerador.Insertar(new Propiedad("Current", PropertyAttributes.None, new Metodo("get_Current", MethodAttributes.Private | MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.VtableLayoutMask | MethodAttributes.SpecialName,
                v_tipoElementos, DefinicionParametroMetodo.ParametrosVacios, p_this => Sentencia.Return(Expresion.Campo(p_this, v_current))).Sobrecarga(v_tipoEnumerator.GetProperty("Current").GetGetMethod())));
            // All database work lives in MoveNext, which needs the argument fields and the
            // bookkeeping fields defined above.
            CrearMetodo__IEnumerator_MoveNext(p_tipos, p_nombreFuncion, p_tipoResultado, p_parametros, p_tipoElemento, v_enumerador, v_campos, v_estado, v_current, v_comando, v_oracleRefCursor, v_dataReader, p_config);
            // The GetEnumerator that returns the non-generic IEnumerator always throws
            // NotSupportedException; only the typed version below yields rows.
            v_enumerador.Insertar(new Metodo("GetEnumerator", MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.VtableLayoutMask, typeof(IEnumerator), DefinicionParametroMetodo.ParametrosVacios, p_this => Sentencia.Luego(
                Sentencia.Throw(typeof(NotSupportedException)),
            Sentencia.Return()
            )));
            // The typed GetEnumerator builds a new enumerator from the stored arguments, so every
            // foreach over the delegate's result starts at estado_ 0 and runs the procedure again
            // with its own command. The instance the delegate returned is not advanced itself.
            v_enumerador.Insertar(new Metodo("GetEnumerator", MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.VtableLayoutMask,
                v_tipoEnumerator, DefinicionParametroMetodo.ParametrosVacios, p_this => Sentencia.Return(Expresion.Instancia(v_constructor, v_campos.Select(p_campo => Expresion.Campo(p_this, p_campo)).ToArray()))).Sobrecarga(v_tipoEnumerable.GetMethod("GetEnumerator")));
            // Dispose releases the ref cursor, then the reader, then the command, and sets each
            // field to null, so a second Dispose, or a Dispose before any MoveNext, skips them. It
            // always writes a "<<< name()" trace line, even when nothing was opened.
            v_enumerador.Insertar(new Metodo("Dispose", MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.VtableLayoutMask, typeof(void), DefinicionParametroMetodo.ParametrosVacios, p_this =>
            Sentencia.Luego(
            Sentencia.Luego(
            Sentencia.Luego(
            Sentencia.Luego(
                Sentencia.Si(Expresion.No(Expresion.Igual(Expresion.Campo(p_this, v_oracleRefCursor), Expresion.Nulo)),
                Sentencia.Luego(
                Sentencia.Llamada(Expresion.Campo(p_this, v_oracleRefCursor), "Dispose", typeof(IDisposable)),
                Sentencia.Asignacion(Expresion.Campo(p_this, v_oracleRefCursor), Expresion.Nulo))
                ),
                Sentencia.Si(Expresion.No(Expresion.Igual(Expresion.Campo(p_this, v_dataReader), Expresion.Nulo)),
                Sentencia.Luego(
                Sentencia.Llamada(Expresion.Campo(p_this, v_dataReader), "Dispose", typeof(IDisposable)),
                Sentencia.Asignacion(Expresion.Campo(p_this, v_dataReader), Expresion.Nulo))
                )
            ),
                Sentencia.Si(Expresion.No(Expresion.Igual(Expresion.Campo(p_this, v_comando), Expresion.Nulo)),
                Sentencia.Luego(
                Sentencia.Llamada(Expresion.Campo(p_this, v_comando), "Dispose", typeof(IDisposable)),
                Sentencia.Asignacion(Expresion.Campo(p_this, v_comando), Expresion.Nulo))
                )
            ),
                Sentencia.Llamada("WriteLine", typeof(Trace), Expresion.Texto(string.Format("<<< {0}()", p_nombreFuncion)))
            ),
            Sentencia.Return()
            )));
        }

        /// <summary>
        /// Emits MoveNext as a two-phase state machine. The first call (estado_ 0) builds a
        /// StoredProcedure command on the transaction's connection, named after the function, binds
        /// each argument after the transaction, and appends an output ref cursor parameter. It then
        /// runs ExecuteNonQuery, takes the cursor's reader, stores the command, cursor and reader
        /// in fields, and sets estado_ to 1. Later calls reload the command and reader from those
        /// fields. Every call then reads one row: if Read is false it returns false, otherwise it
        /// builds a row into current_ and returns true.
        /// </summary>
        private static void CrearMetodo__IEnumerator_MoveNext(IDictionary<Type, IDescriptorTipo> p_tipos,
            string p_nombreFuncion, Type p_tipoResultado, ParameterInfo[] p_parametros, Type p_tipoElemento,
            Tipo p_enumerador, Campo[] p_campos, Campo p_estado, Campo p_current,
            Campo p_comando, Campo p_oracleRefCursor, Campo p_dataReader, Funcion.Config p_config)
        {
            // Locals of the generated MoveNext. They last only one call, which is why the command
            // and reader are also copied into fields.
            Variable v_comando = new Variable(typeof(IDbCommand));
            // Loaded from field 0 on the first call; its Connection both creates the command and
            // is assigned to it.
            Variable v_transaccion = new Variable(typeof(IDbTransaction));
            // The parameters collection, read once so each Add call goes through IList.Add.
            Variable v_coleccionParametros = new Variable(typeof(IDataParameterCollection));
            Type v_tipoOracleCursor = Type.GetType("Oracle.ManagedDataAccess.Types.OracleRefCursor,Oracle.ManagedDataAccess");
            // The output parameter's Value is cast to this local after execution, and
            // GetDataReader is called on it.
            Variable v_oracleCursor = new Variable(v_tipoOracleCursor);
            Variable v_dataReader = new Variable(typeof(IDataReader));
            // Started once the reader is open. Its elapsed time is not reported anywhere in this
            // method.
            Variable v_crono = new Variable(typeof(Stopwatch));
            // Columns are matched to these properties by position: column 0 fills the first
            // property that GetProperties returns, column 1 the second, and so on. The cursor's
            // column order must therefore follow the interface's property order.
            PropertyInfo[] v_propiedades = p_tipoResultado.GetGenericArguments().SelectMany(p_interfazElemento => p_interfazElemento.GetProperties()).ToArray();
            // The cursor parameter is typed as the provider's parameter class, because the
            // OracleDbType property exists only there and not on IDataParameter.
            Type v_tipoOracleParameter = Type.GetType("Oracle.ManagedDataAccess.Client.OracleParameter,Oracle.ManagedDataAccess");
            // Added after every delegate argument, so it is always the last parameter in the
            // command's collection.
            Variable v_parametroCursor = new Variable(v_tipoOracleParameter);
            // Pairs each delegate parameter after the transaction with its field. For
            // Invoke(IDbTransaction t, int id, string name) this gives entries for id and name;
            // each one is created, added, initialized by its descriptor and given ComoValorBd of
            // its field as Value.
            var v_parametros = p_parametros.Skip(1).Zip(p_campos.Skip(1), (p_parametro, p_campo) => new
            {
                Parametro = p_parametro,
                Campo = p_campo,
                ParametroBd = new Variable(typeof(IDataParameter)),
                Descriptor = ObtenerDescriptor(p_tipos, p_parametro.ParameterType)
            }).ToArray();

            // Pairs each row property with its descriptor and column index. ComoValorNet converts
            // each raw reader value before it goes to the row constructor, whose parameters follow
            // the same property order.
            var v_columnas = v_propiedades.Select((p_propiedad, p_indice)
                => new
                {
                    Descriptor = ObtenerDescriptor(p_tipos, p_propiedad.PropertyType),
                    Posicion = p_indice
                }
            ).ToArray();

            // Holds the result of Read, so the end-of-data test and the row mapping both depend on
            // the same single Read call.
            var v_resultado = new Variable(typeof(bool));

            // Trace lines: with arguments, ">>> name(...)" wraps a {index} placeholder in each
            // descriptor's FormatoLiteral, shows out parameters by name only, and is formatted at
            // run time with InvariantCulture from the boxed field values. Without arguments the
            // line is ">>> name()". When p_config.Traza is false, an extra ">>> Sin trazas" line
            // follows, and the header, underline and row lines are left out. For example, columns
            // Id and Nombre give the header "    Id\tNombre" and the underline "    --\t------".
            p_enumerador.Insertar(new Metodo("MoveNext", MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.VtableLayoutMask,
                typeof(bool), DefinicionParametroMetodo.ParametrosVacios,
            p_this => Sentencia.Luego(
            Sentencia.Luego(
            Sentencia.LuegoSi(
            Sentencia.Luego(
            Sentencia.Luego(
                Sentencia.Si(Expresion.Igual(Expresion.Campo(p_this, p_estado), Expresion.Entero(0)),
                    Sentencia.Luego(
                    Sentencia.LuegoSi(
                    Sentencia.LuegoSi(
                    Sentencia.Luego(
                    Sentencia.Luego(
                    Sentencia.Luego(
                    Sentencia.Luego(
                    Sentencia.Luego(
                    Sentencia.Luego(
                    Sentencia.LuegoSi(
                    Sentencia.LuegoSi(
                    Sentencia.LuegoSi(
                    Sentencia.Luego(
                    Sentencia.Luego(
                    Sentencia.Luego(
                    Sentencia.Luego(
                    Sentencia.Luego(
                    Sentencia.Luego(
                    Sentencia.Luego(
                    Sentencia.Luego(
                    Sentencia.Luego(
                    Sentencia.Luego(
                    Sentencia.Luego(
                    Sentencia.Luego(
                        Sentencia.Asignacion(v_transaccion, Expresion.Campo(p_this, p_campos[0])),
                        Sentencia.Asignacion(v_comando, Expresion.Llamada(Expresion.Propiedad(v_transaccion, "Connection", typeof(IDbTransaction)), "CreateCommand", typeof(IDbConnection)))
                    ),
                        Sentencia.Asignacion(Expresion.Propiedad(v_comando, "Connection", typeof(IDbCommand)), Expresion.Propiedad(v_transaccion, "Connection", typeof(IDbTransaction)))
                    ),
                        Sentencia.Asignacion(Expresion.Propiedad(v_comando, "Transaction", typeof(IDbCommand)), v_transaccion)
                    ),
                        Sentencia.Asignacion(Expresion.Propiedad(v_comando, "CommandType", typeof(IDbCommand)), Expresion.Entero((int)CommandType.StoredProcedure))
                    ),
                        Sentencia.Asignacion(Expresion.Propiedad(v_comando, "CommandText", typeof(IDbCommand)), Expresion.Texto(p_nombreFuncion))
                    ),
                        Sentencia.Asignacion(v_coleccionParametros, Expresion.Propiedad(v_comando, "Parameters", typeof(IDbCommand)))
                    ),
                    v_parametros.Select(p_parametro =>
                    Sentencia.Luego(
                    Sentencia.Luego(
                    Sentencia.Luego(
                        Sentencia.Asignacion(p_parametro.ParametroBd, Expresion.Llamada(v_comando, "CreateParameter", typeof(IDbCommand))),
                        Sentencia.Llamada(v_coleccionParametros, "Add", typeof(IList), p_parametro.ParametroBd)
                    ),
                        DescriptorTipo.InicializacionParametroBd(p_parametro.Descriptor, p_parametro.ParametroBd, p_parametro.Parametro)
                    ),
                        Sentencia.Asignacion(Expresion.Propiedad(p_parametro.ParametroBd, "Value", typeof(IDataParameter)), p_parametro.Descriptor.ComoValorBd(Expresion.Campo(p_this, p_parametro.Campo)))
                    )).ToArray()
                    ),
                        Sentencia.Asignacion(v_parametroCursor, Expresion.Llamada(v_comando, "CreateParameter", typeof(IDbCommand)))
                    ),
                        Sentencia.Asignacion(Expresion.Propiedad(v_parametroCursor, "OracleDbType", v_tipoOracleParameter), Expresion.Entero(OracleDbTypeRefCursor))
                    ),
                        Sentencia.Asignacion(Expresion.Propiedad(v_parametroCursor, "Direction", typeof(IDataParameter)), Expresion.Entero((int)ParameterDirection.Output))
                    ),
                        Sentencia.Llamada(v_coleccionParametros, "Add", typeof(IList), v_parametroCursor)
                    ),
                        Sentencia.Asignacion(Expresion.Campo(p_this, p_comando), v_comando)
                    ),
                    p_parametros.Skip(1).Any(), () => Sentencia.Llamada("WriteLine", typeof(Trace), Expresion.Llamada("Format", typeof(string),
                        Expresion.Propiedad("InvariantCulture", typeof(CultureInfo)),
                        Expresion.Texto(string.Format(">>> {0}({1})",
                            p_nombreFuncion,
                            string.Join(", ", p_parametros.Skip(1).Select((parameterInfo, index) => parameterInfo.IsDefined(typeof(OutAttribute), false) ? parameterInfo.Name : string.Format(ObtenerDescriptor(p_tipos, parameterInfo.ParameterType).FormatoLiteral, "{" + index + "}")).ToArray()))),
                        Expresion.Array<object>(p_campos.Skip(1).Select(p_campo => Expresion.ComoReferencia(Expresion.Campo(p_this, p_campo))).ToArray())))),
                    !p_parametros.Skip(1).Any(), () => Sentencia.Llamada("WriteLine", typeof(Trace), Expresion.Texto(string.Format(">>> {0}()", p_nombreFuncion)))),
                    !p_config.Traza, () => Sentencia.Llamada("WriteLine", typeof(Trace), Expresion.Texto(">>> Sin trazas"))),
                        Sentencia.Llamada(v_comando, "ExecuteNonQuery", typeof(IDbCommand))
                    ),
                        Sentencia.Asignacion(v_oracleCursor, Expresion.Propiedad(v_parametroCursor, "Value", typeof(IDataParameter)))
                    ),
                        Sentencia.Asignacion(Expresion.Campo(p_this, p_oracleRefCursor), v_oracleCursor)
                    ),
                        Sentencia.Asignacion(v_dataReader, Expresion.Llamada(v_oracleCursor, "GetDataReader", v_tipoOracleCursor))
                    ),
                        Sentencia.Asignacion(Expresion.Campo(p_this, p_dataReader), v_dataReader)
                    ),
                        Sentencia.Asignacion(v_crono, Expresion.Llamada("StartNew", typeof(Stopwatch)))
                    ),
                    p_config.Traza, () => Sentencia.Llamada("WriteLine", typeof(Trace), Expresion.Texto(string.Format("    {0}",
                        string.Join("\t", v_propiedades.Select(propertyInfo => propertyInfo.Name).ToArray()))))),
                    p_config.Traza, () => Sentencia.Llamada("WriteLine", typeof(Trace), Expresion.Texto(string.Format("    {0}",
                        string.Join("\t", v_propiedades.Select(propertyInfo => new string('-', propertyInfo.Name.Length)).ToArray()))))),
                        Sentencia.Asignacion(Expresion.Campo(p_this, p_estado), Expresion.Entero(1))
                    ),
                    Sentencia.Luego(
                        Sentencia.Asignacion(v_comando, Expresion.Campo(p_this, p_comando)),
                        Sentencia.Asignacion(v_dataReader, Expresion.Campo(p_this, p_dataReader)))
                ),
                Sentencia.Asignacion(v_resultado, Expresion.Llamada(Expresion.Campo(p_this, p_dataReader), "Read", typeof(IDataReader)))
            ),
                Sentencia.Si(Expresion.No(v_resultado), Sentencia.Return(Expresion.Entero(0)))
            ),
            p_config.Traza, () => Sentencia.Llamada("WriteLine", typeof(Trace), Expresion.Llamada("Format", typeof(string),
                Expresion.Propiedad("InvariantCulture", typeof(CultureInfo)),
                Expresion.Texto(string.Format("    {0}", string.Join("\t", v_propiedades.Select((propertyInfo, index) => "{" + index + "}").ToArray()))),
                Expresion.Array<object>(v_propiedades.Select((propertyInfo, index) => (IExpresion)Expresion.Llamada(v_dataReader, "get_Item", typeof(IDataRecord), Expresion.Entero(index))).ToArray())))),
                Sentencia.Asignacion(Expresion.Campo(p_this, p_current), Expresion.Instancia(p_tipoElemento, v_columnas.Select(p_propiedad =>
                    Expresion.ComoValorNet(Expresion.Llamada(v_dataReader, "get_Item", typeof(IDataRecord), Expresion.Entero(p_propiedad.Posicion)), p_propiedad.Descriptor)
                ).ToArray()))
            ),
            Sentencia.Return(Expresion.Entero(1))
            )));
        }

        /// <summary>
        /// SQL-text version of CrearMetodoEnumerable. The delegate's first parameter is the
        /// transaction, the second is the SQL text, and the remaining ones become command
        /// parameters. It uses the same chain of callbacks (row type, then enumerator, then
        /// delegate body), with the trace name set to the delegate name plus "_Sql".
        /// </summary>
        private static MetodoDinamico CrearMetodoEnumerableSql(IDictionary<Type, IDescriptorTipo> p_tipos,
           Type p_tipoDelegado, MethodInfo p_especificacionMetodo,
           Type p_tipoResultado, ParameterInfo[] p_parametros, Funcion.Config p_config)
        {
            // Checks only the number of parameters. The types of the first two are not checked
            // here, although MoveNextSql treats them as IDbTransaction and string.
            if (p_parametros.Length < 2)
                throw new InvalidOperationException("No puede crearse función si no tiene al menos los parámetros transacción y sql de tipo IDbTransaction y string respectivamente");
            // For example, a delegate BuscarPedidos gives "BuscarPedidos_Sql"; this name appears
            // only in trace lines.
            string v_nombreFuncion = $"{p_tipoDelegado.Name}_Sql";
            Ensamblado v_ensamblado = new Ensamblado(p_tipoDelegado.Name + "_Ensamblado", AssemblyBuilderAccess.Run);
            Modulo v_modulo = v_ensamblado.DefinirModulo(p_tipoDelegado.Name + "_Modulo");
            MetodoDinamico v_metodoDinamico = null;
            CrearTipoElemento(v_modulo, p_tipoDelegado, p_tipoResultado, p_config,
                p_callback: p_tipoElemento => CrearTipoEnumeradorSql(p_tipos, v_modulo, v_nombreFuncion, p_tipoDelegado, p_parametros,
                    p_tipoResultado, p_tipoElemento, p_config, p_callback: p_tipoEnumerador =>
                    {
                        // The same argument list as the stored-procedure path:
                        // ParametroTransaccion first, then every other delegate parameter,
                        // including the SQL text, which the enumerator keeps in a field.
                        IParametro[] v_parametros =
                           Enumerable.Empty<IParametro>()
                           .DefaultIfEmpty(new ParametroTransaccion())
                           .Concat(
                               p_especificacionMetodo.GetParameters().Skip(1)
                                   .Select(p_info => Expresion.Parametro(p_info))
                                   .Cast<IParametro>()
                           ).ToArray();
                        // Like the stored-procedure body, it only constructs the enumerator; no
                        // SQL runs until the first MoveNext.
                        v_metodoDinamico = new MetodoDinamico(p_especificacionMetodo, p_this =>
                        {
                            return Sentencia.Return(Expresion.Instancia(p_tipoEnumerador, v_parametros));
                        });
                    })
            );
            // v_metodoDinamico is assigned only once the nested callbacks have run.
            v_ensamblado.Generar();
            return v_metodoDinamico;
        }

        /// <summary>
        /// Builds the same enumerator shape as CrearTipoEnumerador, but without a ref cursor field.
        /// The reader comes straight from ExecuteReader, so Dispose has only the reader and the
        /// command to release.
        /// </summary>
        private static void CrearTipoEnumeradorSql(IDictionary<Type, IDescriptorTipo> p_tipos,
            Modulo p_modulo, string p_nombreFuncion, Type p_tipoDelegado, ParameterInfo[] p_parametros,
            Type p_tipoResultado, Type p_tipoElemento, Funcion.Config p_config, Action<Type> p_callback)
        {
            // T again comes from the single generic argument of the delegate's IEnumerable<T>.
            Type v_tipoEnumerator = typeof(IEnumerator<>).MakeGenericType(p_tipoResultado.GetGenericArguments());
            Type v_tipoEnumerable = typeof(IEnumerable<>).MakeGenericType(p_tipoResultado.GetGenericArguments());
            Type[] v_interfaces = { v_tipoEnumerator, typeof(IEnumerator), v_tipoEnumerable, typeof(IEnumerable), typeof(IDisposable) };
            Tipo v_enumerador = p_modulo.DefinirTipo(p_tipoDelegado.Name + "_Enumerador", TypeAttributes.Public | TypeAttributes.Sealed | TypeAttributes.AutoClass, typeof(object), v_interfaces, p_callback);
            // Field 0 holds the transaction and field 1 the SQL text; MoveNextSql reads them by
            // these indexes.
            Campo[] v_campos = p_parametros.Select(p_parametro => v_enumerador.DefinirCampo(p_parametro.Name + "_", p_parametro.ParameterType, FieldAttributes.Private)).ToArray();
            // 0 before the reader is open and 1 after, exactly as in the stored-procedure
            // enumerator.
            Campo v_estado = v_enumerador.DefinirCampo("estado_", typeof(System.Int32), FieldAttributes.Private);
            Type v_tipoElementos = p_tipoResultado.GetGenericArguments()[0];
            Campo v_current = v_enumerador.DefinirCampo("current_", v_tipoElementos, FieldAttributes.Private);
            Campo v_comando = v_enumerador.DefinirCampo("command_", typeof(IDbCommand), FieldAttributes.Private);
            Campo v_dataReader = v_enumerador.DefinirCampo("dataReader_", typeof(IDataReader), FieldAttributes.Private);
            // Same public (2 | 4 = 6) constructor with arguments read from slot Position + 1. Here
            // four bookkeeping fields are reset: state, current, command and reader.
            Constructor v_constructor = new Constructor(MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.HideBySig,
                CallingConventions.Standard, v_enumerador.builder, p_parametros.Select(p_parametro => p_parametro.ParameterType).ToArray(), p_this => Sentencia.Luego(
                Sentencia.Luego(
                Sentencia.Luego(
                Sentencia.Luego(
                Sentencia.Luego(
                Sentencia.Luego(
                Sentencia.Nop(),
                    p_parametros.Zip(v_campos, (p_parametro, p_campo) => Sentencia.Asignacion(Expresion.Campo(p_this, p_campo), Expresion.Parametro(p_parametro, p_parametro.Position + 1)))
                ), Sentencia.Asignacion(Expresion.Campo(p_this, v_estado), Expresion.Entero(0))
                ), Sentencia.Asignacion(Expresion.Campo(p_this, v_current), Expresion.Nulo)
                ), Sentencia.Asignacion(Expresion.Campo(p_this, v_comando), Expresion.Nulo)
                ), Sentencia.Asignacion(Expresion.Campo(p_this, v_dataReader), Expresion.Nulo)
                ),
            Sentencia.Return()
            ));
            v_enumerador.Insertar(v_constructor);
            // Explicit non-generic Current returning current_.
            v_enumerador.Insertar(new Propiedad("Current", PropertyAttributes.None, new Metodo("get_Current", MethodAttributes.Private | MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.VtableLayoutMask | MethodAttributes.SpecialName,
                    typeof(object), DefinicionParametroMetodo.ParametrosVacios, p_this => Sentencia.Return(Expresion.Campo(p_this, v_current))).Sobrecarga(typeof(IEnumerator).GetProperty("Current").GetGetMethod())));
            // Reset always throws NotSupportedException, because the reader cannot be rewound.
            v_enumerador.Insertar(new Metodo("Reset", MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.VtableLayoutMask, typeof(void), DefinicionParametroMetodo.ParametrosVacios, p_this => Sentencia.Luego(
                Sentencia.Throw(typeof(NotSupportedException)),
            Sentencia.Return()
            )));
            // Typed Current; it keeps the last row after MoveNext returns false.
            v_enumerador.Insertar(new Propiedad("Current", PropertyAttributes.None, new Metodo("get_Current", MethodAttributes.Private | MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.VtableLayoutMask | MethodAttributes.SpecialName,
                v_tipoElementos, DefinicionParametroMetodo.ParametrosVacios, p_this => Sentencia.Return(Expresion.Campo(p_this, v_current))).Sobrecarga(v_tipoEnumerator.GetProperty("Current").GetGetMethod())));
            // Unlike the cursor version, it receives no Funcion.Config, so its trace lines do not
            // depend on Traza.
            CrearMetodo__IEnumerator_MoveNextSql(p_tipos, p_nombreFuncion, p_tipoResultado, p_parametros, p_tipoElemento, v_enumerador, v_campos, v_estado, v_current, v_comando, v_dataReader);
            // The untyped GetEnumerator always throws NotSupportedException.
            v_enumerador.Insertar(new Metodo("GetEnumerator", MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.VtableLayoutMask, typeof(IEnumerator), DefinicionParametroMetodo.ParametrosVacios, p_this => Sentencia.Luego(
                Sentencia.Throw(typeof(NotSupportedException)),
            Sentencia.Return()
            )));
            // Every typed GetEnumerator call returns a new enumerator, so the SQL runs again for
            // each enumeration.
            v_enumerador.Insertar(new Metodo("GetEnumerator", MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.VtableLayoutMask,
                v_tipoEnumerator, DefinicionParametroMetodo.ParametrosVacios, p_this => Sentencia.Return(Expresion.Instancia(v_constructor, v_campos.Select(p_campo => Expresion.Campo(p_this, p_campo)).ToArray()))).Sobrecarga(v_tipoEnumerable.GetMethod("GetEnumerator")));
            // Releases the reader before the command, sets both fields to null so that repeated
            // calls are harmless, and always writes "<<< name()".
            v_enumerador.Insertar(new Metodo("Dispose", MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.VtableLayoutMask, typeof(void), DefinicionParametroMetodo.ParametrosVacios, p_this =>
            Sentencia.Luego(
            Sentencia.Luego(
            Sentencia.Luego(
                Sentencia.Si(Expresion.No(Expresion.Igual(Expresion.Campo(p_this, v_dataReader), Expresion.Nulo)),
                Sentencia.Luego(
                Sentencia.Llamada(Expresion.Campo(p_this, v_dataReader), "Dispose", typeof(IDisposable)),
                Sentencia.Asignacion(Expresion.Campo(p_this, v_dataReader), Expresion.Nulo))
                ),
                Sentencia.Si(Expresion.No(Expresion.Igual(Expresion.Campo(p_this, v_comando), Expresion.Nulo)),
                Sentencia.Luego(
                Sentencia.Llamada(Expresion.Campo(p_this, v_comando), "Dispose", typeof(IDisposable)),
                Sentencia.Asignacion(Expresion.Campo(p_this, v_comando), Expresion.Nulo))
                )
            ),
                Sentencia.Llamada("WriteLine", typeof(Trace), Expresion.Texto(string.Format("<<< {0}()", p_nombreFuncion)))
            ),
            Sentencia.Return()
            )));
        }

        /// <summary>
        /// Like the cursor version, but on the first call it runs the text in field 1 as
        /// CommandType.Text with ExecuteReader. Only parameters after the SQL text become command
        /// parameters, each with ParameterName set to the delegate parameter's name, and then
        /// OleDbCommandExtensions.ConvertNamedParametersToPositionalParameters is called on the
        /// command. The call line, the column header and every row are traced without any
        /// condition, and for IEnumerable&lt;Funcion.IProxyDataRecord&gt; results the row is
        /// constructed around the reader itself instead of from converted column values.
        /// </summary>
        private static void CrearMetodo__IEnumerator_MoveNextSql(IDictionary<Type, IDescriptorTipo> p_tipos,
            string p_nombreFuncion, Type p_tipoResultado, ParameterInfo[] p_parametros, Type p_tipoElemento,
            Tipo p_enumerador, Campo[] p_campos, Campo p_estado, Campo p_current,
            Campo p_comando, Campo p_dataReader)
        {
            // Created from the transaction's connection and stored in a field before the query
            // runs.
            Variable v_comando = new Variable(typeof(IDbCommand));
            // Taken from field 0, like the cursor version.
            Variable v_transaccion = new Variable(typeof(IDbTransaction));
            // The SQL text, loaded from field 1 on the first MoveNext and assigned to CommandText.
            Variable v_sql = new Variable(typeof(string));
            Variable v_coleccionParametros = new Variable(typeof(IDataParameterCollection));
            // Started after the reader opens; not read again in this method.
            Variable v_crono = new Variable(typeof(Stopwatch));
            // Property order sets column positions, as in the cursor version: column n fills the
            // nth property that GetProperties returns.
            PropertyInfo[] v_propiedades = p_tipoResultado.GetGenericArguments().SelectMany(p_interfazElemento => p_interfazElemento.GetProperties()).ToArray();
            // Stored in dataReader_ as well, so later calls and Dispose reach the same reader.
            Variable v_dataReader = new Variable(typeof(IDataReader));
            // v_parametros starts at the SQL text (index 0), and the binding step skips that entry
            // again. For Invoke(IDbTransaction tx, string sql, int id, DateTime desde), only id
            // and desde become command parameters, named "id" and "desde". A descriptor is still
            // looked up for sql, so string must be in p_tipos. The call trace lists the SQL text
            // as its first argument, {0}.
            var v_parametros = p_parametros.Skip(1).Zip(p_campos.Skip(1), (p_parametro, p_campo) => new
            {
                Parametro = p_parametro,
                Campo = p_campo,
                ParametroBd = new Variable(typeof(IDataParameter)),
                Descriptor = ObtenerDescriptor(p_tipos, p_parametro.ParameterType)
            }).ToArray();
            // One Read per call; if it returns false, MoveNext returns false before tracing or
            // building a row.
            var v_resultado = new Variable(typeof(bool));
            // Row step: after a successful Read, the row's values are traced tab-separated with
            // InvariantCulture, and then current_ is built. For properties Id and Nombre, the
            // trace format is "    {0}\t{1}", filled from reader[0] and reader[1]. When the result
            // type is not IProxyDataRecord, each column is converted with ComoValorNet using its
            // property's descriptor and passed to the row constructor in property order.
            p_enumerador.Insertar(new Metodo("MoveNext", MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.VtableLayoutMask,
                typeof(bool), DefinicionParametroMetodo.ParametrosVacios,
            p_this => Sentencia.Luego(
            Sentencia.LuegoSi(
            Sentencia.LuegoSi(
            Sentencia.Luego(
            Sentencia.Luego(
            Sentencia.Luego(
                Sentencia.Si(Expresion.Igual(Expresion.Campo(p_this, p_estado), Expresion.Entero(0)),
                    Sentencia.Luego(
                    Sentencia.Luego(
                    Sentencia.Luego(
                    Sentencia.Luego(
                    Sentencia.Luego(
                    Sentencia.Luego(
                    Sentencia.LuegoSi(
                    Sentencia.LuegoSi(
                    Sentencia.Luego(
                    Sentencia.Luego(
                    Sentencia.Luego(
                    Sentencia.Luego(
                    Sentencia.Luego(
                    Sentencia.Luego(
                    Sentencia.Luego(
                    Sentencia.Luego(
                    Sentencia.Luego(
                    Sentencia.Luego(
                        Sentencia.Asignacion(v_transaccion, Expresion.Campo(p_this, p_campos[0])),
                        Sentencia.Asignacion(v_sql, Expresion.Campo(p_this, p_campos[1]))
                    ),
                        Sentencia.Asignacion(v_comando, Expresion.Llamada(Expresion.Propiedad(v_transaccion, "Connection", typeof(IDbTransaction)), "CreateCommand", typeof(IDbConnection)))
                    ),
                        Sentencia.Asignacion(Expresion.Propiedad(v_comando, "Connection", typeof(IDbCommand)), Expresion.Propiedad(v_transaccion, "Connection", typeof(IDbTransaction)))
                    ),
                        Sentencia.Asignacion(Expresion.Propiedad(v_comando, "Transaction", typeof(IDbCommand)), v_transaccion)
                    ),
                        Sentencia.Asignacion(Expresion.Propiedad(v_comando, "CommandType", typeof(IDbCommand)), Expresion.Entero((int)CommandType.Text))
                    ),
                        Sentencia.Asignacion(Expresion.Propiedad(v_comando, "CommandText", typeof(IDbCommand)), v_sql)
                    ),
                        Sentencia.Asignacion(v_coleccionParametros, Expresion.Propiedad(v_comando, "Parameters", typeof(IDbCommand)))
                    ),
                    v_parametros.Skip(1).Select(p_parametro =>
                    Sentencia.Luego(
                    Sentencia.Luego(
                    Sentencia.Luego(
                    Sentencia.Luego(
                        Sentencia.Asignacion(p_parametro.ParametroBd, Expresion.Llamada(v_comando, "CreateParameter", typeof(IDbCommand))),
                        Sentencia.Llamada(v_coleccionParametros, "Add", typeof(IList), p_parametro.ParametroBd)
                    ),
                        Sentencia.Asignacion(Expresion.Propiedad(p_parametro.ParametroBd, "ParameterName", typeof(IDataParameter)), Expresion.Texto(p_parametro.Parametro.Name))
                    ),
                        DescriptorTipo.InicializacionParametroBd(p_parametro.Descriptor, p_parametro.ParametroBd, p_parametro.Parametro)
                    ),
                        Sentencia.Asignacion(Expresion.Propiedad(p_parametro.ParametroBd, "Value", typeof(IDataParameter)), p_parametro.Descriptor.ComoValorBd(Expresion.Campo(p_this, p_parametro.Campo)))
                    )).ToArray()
                    ),
                        Sentencia.Llamada("ConvertNamedParametersToPositionalParameters", typeof(OleDbCommandExtensions), v_comando)
                    ),
                        Sentencia.Asignacion(Expresion.Campo(p_this, p_comando), v_comando)
                    ),
                    p_parametros.Skip(1).Any(), () => Sentencia.Llamada("WriteLine", typeof(Trace), Expresion.Llamada("Format", typeof(string),
                        Expresion.Propiedad("InvariantCulture", typeof(CultureInfo)),
                        Expresion.Texto(string.Format(">>> {0}({1})",
                            p_nombreFuncion,
                            string.Join(", ", p_parametros.Skip(1).Select((parameterInfo, index) => parameterInfo.IsDefined(typeof(OutAttribute), false) ? parameterInfo.Name : string.Format(ObtenerDescriptor(p_tipos, parameterInfo.ParameterType).FormatoLiteral, "{" + index + "}")).ToArray()))),
                        Expresion.Array<object>(p_campos.Skip(1).Select(p_campo => Expresion.ComoReferencia(Expresion.Campo(p_this, p_campo))).ToArray())))),
                    !p_parametros.Skip(1).Any(), () => Sentencia.Llamada("WriteLine", typeof(Trace), Expresion.Texto(string.Format(">>> {0}()", p_nombreFuncion)))),
                        Sentencia.Asignacion(v_dataReader, Expresion.Llamada(v_comando, "ExecuteReader", typeof(IDbCommand)))
                    ),
                        Sentencia.Asignacion(Expresion.Campo(p_this, p_dataReader), v_dataReader)
                    ),
                        Sentencia.Asignacion(v_crono, Expresion.Llamada("StartNew", typeof(Stopwatch)))
                    ),
                    // Imprimir cabecera...
                        Sentencia.Llamada("WriteLine", typeof(Trace), Expresion.Texto(string.Format("    {0}",
                            string.Join("\t", v_propiedades.Select(propertyInfo => propertyInfo.Name).ToArray()))))
                    ),
                        Sentencia.Llamada("WriteLine", typeof(Trace), Expresion.Texto(string.Format("    {0}",
                            string.Join("\t", v_propiedades.Select(propertyInfo => new string('-', propertyInfo.Name.Length)).ToArray()))))
                    ),
                        Sentencia.Asignacion(Expresion.Campo(p_this, p_estado), Expresion.Entero(1))
                    ),
                    Sentencia.Luego(
                        Sentencia.Asignacion(v_comando, Expresion.Campo(p_this, p_comando)),
                        Sentencia.Asignacion(v_dataReader, Expresion.Campo(p_this, p_dataReader)))
                ),
                Sentencia.Asignacion(v_resultado, Expresion.Llamada(Expresion.Campo(p_this, p_dataReader), "Read", typeof(IDataReader)))
            ),
                Sentencia.Si(Expresion.No(v_resultado), Sentencia.Return(Expresion.Entero(0)))
            ),
                Sentencia.Llamada("WriteLine", typeof(Trace), Expresion.Llamada("Format", typeof(string),
                    Expresion.Propiedad("InvariantCulture", typeof(CultureInfo)),
                    Expresion.Texto(string.Format("    {0}", string.Join("\t", v_propiedades.Select((propertyInfo, index) => "{" + index + "}").ToArray()))),
                    Expresion.Array<object>(v_propiedades.Select((propertyInfo, index) => (IExpresion)Expresion.Llamada(v_dataReader, "get_Item", typeof(IDataRecord), Expresion.Entero(index))).ToArray())))
            ),
            p_tipoResultado != typeof(IEnumerable<Funcion.IProxyDataRecord>), () => Sentencia.Asignacion(Expresion.Campo(p_this, p_current), Expresion.Instancia(p_tipoElemento, v_propiedades.Select((p_propiedad, p_indice) => new
                {
                    Descriptor = ObtenerDescriptor(p_tipos, p_propiedad.PropertyType),
                    Posicion = p_indice
                }).Select(p_propiedad =>
                    Expresion.ComoValorNet(Expresion.Llamada(v_dataReader, "get_Item", typeof(IDataRecord), Expresion.Entero(p_propiedad.Posicion)), p_propiedad.Descriptor)
                ).ToArray()))),
            p_tipoResultado == typeof(IEnumerable<Funcion.IProxyDataRecord>), () => Sentencia.Asignacion(Expresion.Campo(p_this, p_current), Expresion.Instancia(p_tipoElemento, new IExpresion[] { v_dataReader }))),
            Sentencia.Return(Expresion.Entero(1))
            )));
        }

        /// <summary>
        /// Builds one synchronous stored-procedure call as a dynamic method, without defining any
        /// new type. It traces the call, creates a command on the transaction's connection, adds a
        /// ReturnValue parameter when the delegate returns a value, and binds each remaining
        /// argument with its name, direction and, for inputs, its value. It then runs
        /// ExecuteNonQuery, copies output values back to the delegate's parameters and the return
        /// value into the result, disposes the command, and traces the outputs, the result and the
        /// elapsed time.
        /// </summary>
        private static MetodoDinamico CrearMetodoNonQuery(IDictionary<Type, IDescriptorTipo> p_tipos,
            string p_nombreFuncion, MethodInfo p_metodo, ParameterInfo[] p_parametros, Funcion.Config p_config)
        {
            // Represents the delegate's first argument; its Connection creates the command and is
            // also assigned to it.
            ParametroTransaccion v_transaccion = new ParametroTransaccion();
            // Every parameter after the transaction, wrapped as an IParametro expression together
            // with an IDataParameter local and its descriptor. The descriptor lookups happen here,
            // at build time.
            var v_parametros =
                p_parametros.Skip(1)
                .Select(p_parametro => new
                {
                    Parametro = Expresion.Parametro(p_parametro),
                    ParametroBd = new Variable(typeof(IDataParameter)),
                    Descriptor = ObtenerDescriptor(p_tipos, p_parametro.ParameterType)
                }).ToArray();
            // A lazy Where, so it is filtered again each time it is enumerated below; it contains
            // only parameters flagged DeSalida.
            var v_parametrosDeSalida = v_parametros.Where(p_parametro => p_parametro.Parametro.DeSalida);
            // Input and input-output parameters in declaration order. A parameter's position in
            // this list is both its {n} placeholder in the call trace and its index in the value
            // array. For example, with a (input), b (output) and c (input-output), the list is [a,
            // c] and the trace reads ">>> F(…{0}…, b, c:=…{1}…)", with each placeholder wrapped by
            // its descriptor's FormatoLiteral.
            var v_parametrosDeEntrada = v_parametros.Where(p_parametro => p_parametro.Parametro.DeEntrada || p_parametro.Parametro.DeEntradaSalida).ToList();
            // These three stay null for void delegates; each step that uses them is guarded by the
            // same ReturnType check.
            Variable v_resultado = null;
            IDescriptorTipo v_descriptorResultado = null;
            Variable v_parametroResultado = null;
            // Equals(typeof(void)) is the test that separates functions from procedures throughout
            // the body below.
            if (!p_metodo.ReturnType.Equals(typeof(void)))
            {
                v_descriptorResultado = ObtenerDescriptor(p_tipos, p_metodo.ReturnType);
                v_resultado = new Variable(p_metodo.ReturnType);
                v_parametroResultado = new Variable(typeof(IDataParameter));
            }
            // Created from the transaction's connection before the try block, so the outer catch
            // can always dispose it.
            Variable v_comando = new Variable(typeof(IDbCommand));
            // The parameter collection; the return-value parameter is added to it first, before
            // any argument, so it is always at index 0.
            Variable v_coleccionParametros = new Variable(typeof(IDataParameterCollection));
            // Started after the call trace and before the command is created, and stopped after
            // the command is disposed, so the reported time includes parameter binding and
            // disposal.
            Variable v_crono = new Variable(typeof(Stopwatch));
            // Error handling: the inner catch writes "Error {0} al ejecutar F:\n{1}\n{2}" (the
            // doubled braces survive the first string.Format as {0}, {1} and {2}), filled with the
            // exception's type, message and stack trace, then "!!! F()", and rethrows. The outer
            // catch disposes the command, sets it to null and rethrows. On failure, therefore, the
            // closing trace is not written. The final line for a function is "<<< F() = …{0}…   //
            // Tiempo transcurrido: {1}", filled with the return value and the stopwatch's Elapsed.
            Func<This, ISentencia> v_sentencias = p_this =>
            Sentencia.Luego(
            Sentencia.LuegoSi(
            Sentencia.LuegoSi(
            Sentencia.Luego(
            Sentencia.Luego(
            Sentencia.Luego(
            Sentencia.Luego(
            Sentencia.Luego(
            Sentencia.Luego(
            Sentencia.Luego(
            Sentencia.LuegoSi(
            Sentencia.LuegoSi(
                Sentencia.Nop(),
                v_parametros.Any(), () => Sentencia.Llamada("WriteLine", typeof(Trace), Expresion.Llamada("Format", typeof(string),
                    Expresion.Propiedad("InvariantCulture", typeof(CultureInfo)),
                    Expresion.Texto(string.Format(">>> {0}({1})",
                        p_nombreFuncion,
                        string.Join(", ",
                                v_parametros.Select(p_par =>
                                    !p_par.Parametro.DeSalida && !p_par.Parametro.DeEntradaSalida ?
                                        string.Format(p_par.Descriptor.FormatoLiteral, "{" + v_parametrosDeEntrada.IndexOf(p_par) + "}") :
                                        p_par.Parametro.Nombre + (p_par.Parametro.DeEntradaSalida ?
                                            ":=" + string.Format(p_par.Descriptor.FormatoLiteral, "{" + v_parametrosDeEntrada.IndexOf(p_par) + "}") : "")
                                    ).ToArray()))),
                    Expresion.Array<object>(v_parametrosDeEntrada.Select(p_parametro => p_parametro.Descriptor.ComoValorBd(p_parametro.Parametro)).ToArray())))),
                !v_parametros.Any(), () => Sentencia.Llamada("WriteLine", typeof(Trace), Expresion.Texto(string.Format(">>> {0}()", p_nombreFuncion)))),
                Sentencia.Asignacion(v_crono, Expresion.Llamada("StartNew", typeof(Stopwatch)))
            ),
                Sentencia.Asignacion(v_comando, Expresion.Llamada(Expresion.Propiedad(v_transaccion, "Connection", typeof(IDbTransaction)), "CreateCommand", typeof(IDbConnection)))
            ),
            Sentencia.Try(
                Sentencia.Luego(
                Sentencia.LuegoSi(
                Sentencia.Luego(
                Sentencia.Luego(
                Sentencia.Luego(
                Sentencia.LuegoSi(
                Sentencia.Luego(
                Sentencia.Luego(
                Sentencia.Luego(
                Sentencia.Luego(
                    Sentencia.Asignacion(Expresion.Propiedad(v_comando, "Connection", typeof(IDbCommand)), Expresion.Propiedad(v_transaccion, "Connection", typeof(IDbTransaction))),
                    Sentencia.Asignacion(Expresion.Propiedad(v_comando, "Transaction", typeof(IDbCommand)), v_transaccion)
                ),
                    Sentencia.Asignacion(Expresion.Propiedad(v_comando, "CommandType", typeof(IDbCommand)), Expresion.Entero((int)CommandType.StoredProcedure))
                ),
                    Sentencia.Asignacion(Expresion.Propiedad(v_comando, "CommandText", typeof(IDbCommand)), Expresion.Texto(p_nombreFuncion))
                ),
                    Sentencia.Asignacion(v_coleccionParametros, Expresion.Propiedad(v_comando, "Parameters", typeof(IDbCommand)))
                ),
                !p_metodo.ReturnType.Equals(typeof(void)), () => Sentencia.Luego(
                    Sentencia.Luego(
                    Sentencia.Luego(
                        Sentencia.Asignacion(v_parametroResultado, Expresion.Llamada(v_comando, "CreateParameter", typeof(IDbCommand))),
                        Sentencia.Llamada(v_coleccionParametros, "Add", typeof(IList), v_parametroResultado)
                    ),
                        DescriptorTipo.InicializacionParametroBd(v_descriptorResultado, v_parametroResultado, p_metodo.ReturnParameter)
                    ),
                        Sentencia.Asignacion(Expresion.Propiedad(v_parametroResultado, "Direction", typeof(IDataParameter)), Expresion.Entero((int)ParameterDirection.ReturnValue)))
                ),
                v_parametros.Select(p_parametro => Sentencia.LuegoSi(
                    Sentencia.Luego(
                    Sentencia.Luego(
                    Sentencia.Luego(
                    Sentencia.Luego(
                        Sentencia.Asignacion(p_parametro.ParametroBd, Expresion.Llamada(v_comando, "CreateParameter", typeof(IDbCommand))),
                        Sentencia.Llamada(v_coleccionParametros, "Add", typeof(IList), p_parametro.ParametroBd)
                    ),
                        Sentencia.Asignacion(Expresion.Propiedad(p_parametro.ParametroBd, "ParameterName", typeof(IDataParameter)), Expresion.Texto(p_parametro.Parametro.Nombre))
                    ),
                        p_parametro.Descriptor.InicializacionParametroBd(p_parametro.ParametroBd, p_parametro.Parametro)
                    ),
                        Sentencia.Asignacion(Expresion.Propiedad(p_parametro.ParametroBd, "Direction", typeof(IDataParameter)), Expresion.Entero((int)ObtenerDireccionParametroBd(p_parametro.Parametro)))
                    ),
                    p_parametro.Parametro.DeEntrada || p_parametro.Parametro.DeEntradaSalida, () => Sentencia.Asignacion(Expresion.Propiedad(p_parametro.ParametroBd, "Value", typeof(IDataParameter)), p_parametro.Descriptor.ComoValorBd(p_parametro.Parametro)))).ToArray()
                ),
                Sentencia.Try(
                    Sentencia.Llamada(v_comando, "ExecuteNonQuery", typeof(IDbCommand)),
                    Sentencia.Catch<Exception>(p_excepcion => Sentencia.Luego(
                        Sentencia.Luego(
                            Sentencia.Llamada("WriteLine", typeof(Trace), Expresion.Llamada("Format", typeof(string), Expresion.Texto(string.Format("Error {{0}} al ejecutar {0}:\n{{1}}\n{{2}}", p_nombreFuncion)), Expresion.Llamada(p_excepcion, "GetType", typeof(object)), Expresion.Propiedad(p_excepcion, "Message", typeof(Exception)), Expresion.Propiedad(p_excepcion, "StackTrace", typeof(Exception)))),
                            Sentencia.Llamada("WriteLine", typeof(Trace), Expresion.Texto(string.Format("!!! {0}()", p_nombreFuncion)))
                        ), Sentencia.Rethrow()))
                    )
                ),
                    v_parametrosDeSalida.Select(p_parametro => Sentencia.Asignacion(p_parametro.Parametro, Expresion.ComoValorNet(Expresion.Propiedad(p_parametro.ParametroBd, "Value", typeof(IDataParameter)), p_parametro.Descriptor))).ToArray()
                ),
                !p_metodo.ReturnType.Equals(typeof(void)), () => Sentencia.Asignacion(v_resultado, Expresion.ComoValorNet(Expresion.Propiedad(v_parametroResultado, "Value", typeof(IDataParameter)), v_descriptorResultado))
                ),
                Sentencia.Catch<Exception>(p_excepcion => Sentencia.Luego(Sentencia.Luego
                (
                    Sentencia.Llamada(v_comando, "Dispose", typeof(IDisposable)),
                    Sentencia.Asignacion(v_comando, Expresion.Nulo)
                ), Sentencia.Rethrow()
                ))
                )
            )
            ),
                Sentencia.Llamada(v_comando, "Dispose", typeof(IDisposable))
            ),
                Sentencia.Asignacion(v_comando, Expresion.Nulo)
            ),
                Sentencia.Llamada(v_crono, "Stop", typeof(Stopwatch))
            ),
                v_parametrosDeSalida.Select(p_parametro => Sentencia.Llamada("WriteLine", typeof(Trace), Expresion.Llamada("Format", typeof(string),
                    Expresion.Propiedad("InvariantCulture", typeof(CultureInfo)),
                    Expresion.Texto(string.Format("    {0} = {1}", p_parametro.Parametro.Nombre, string.Format(p_parametro.Descriptor.FormatoLiteral, "{0}")
                    )),
                    Expresion.Array<object>(Expresion.ComoReferencia(Expresion.ComoValorNet(Expresion.Propiedad(p_parametro.ParametroBd, "Value", typeof(IDataParameter)), p_parametro.Descriptor)))))).ToArray()
            ),
                !p_metodo.ReturnType.Equals(typeof(void)), () => Sentencia.Llamada("WriteLine", typeof(Trace), Expresion.Llamada("Format", typeof(string),
                    Expresion.Propiedad("InvariantCulture", typeof(CultureInfo)),
                    Expresion.Texto(string.Format("<<< {0}() = {1}   // Tiempo transcurrido: {{1}}", p_nombreFuncion, string.Format(v_descriptorResultado.FormatoLiteral, "{0}"))),
                    Expresion.Array<object>(Expresion.ComoReferencia(Expresion.ComoValorNet(Expresion.Propiedad(v_parametroResultado, "Value", typeof(IDataParameter)), v_descriptorResultado)), Expresion.ComoReferencia(Expresion.Propiedad(v_crono, "Elapsed", typeof(Stopwatch))))))),
                p_metodo.ReturnType.Equals(typeof(void)), () => Sentencia.Llamada("WriteLine", typeof(Trace), Expresion.Llamada("Format", typeof(string),
                    Expresion.Texto(string.Format("<<< {0}()   // Tiempo transcurrido: {{0}}", p_nombreFuncion)),
                    Expresion.ComoReferencia(Expresion.Propiedad(v_crono, "Elapsed", typeof(Stopwatch)))))),
                Sentencia.Return(v_resultado)
            );
            // No Ensamblado or Generar is involved here; the statement tree goes straight to
            // MetodoDinamico together with the delegate's Invoke signature.
            MetodoDinamico v_metodoDinamico =
                new MetodoDinamico(p_metodo, v_sentencias);
            return v_metodoDinamico;
        }

        /// <summary>
        /// Converts the IParametro direction to the ADO.NET ParameterDirection: Entrada gives
        /// Input, Salida gives Output, and any other value, including input-output, gives
        /// InputOutput.
        /// </summary>
        private static ParameterDirection ObtenerDireccionParametroBd(IParametro p_parametro)
        {
            // The switch is evaluated at build time; the chosen enum value is emitted as an
            // integer constant for Direction.
            switch (p_parametro.Direccion)
            {
                case Direccion.Entrada:
                    return ParameterDirection.Input;
                case Direccion.Salida:
                    return ParameterDirection.Output;
                default:
                    // The default branch covers every value that is neither Entrada nor Salida.
                    return ParameterDirection.InputOutput;
            }
        }

        /// <summary>
        /// Defines the row class: a sealed, non-public type named after the delegate plus "_Item"
        /// that implements T, so T must be an interface. Each property of T gets a private field
        /// named "_" + name, a constructor argument in GetProperties order, and a public virtual
        /// getter that returns its field. No setters are defined, so a row cannot change after it
        /// is constructed.
        /// </summary>
        private static void CrearTipoElemento(Modulo p_modulo, Type p_tipoDelegado, Type p_tipoResultado, Funcion.Config p_config, Action<Type> p_callback)
        {
            // For IEnumerable<ICliente> this is [ICliente]; the row class implements exactly these
            // interfaces.
            Type[] v_interfacesElemento = p_tipoResultado.GetGenericArguments();
            // p_callback receives the finished row type, which is how CrearTipoEnumerador gets the
            // type it must instantiate in MoveNext.
            Tipo v_tipo = p_modulo.DefinirTipo(p_tipoDelegado.Name + "_Item", TypeAttributes.Sealed, typeof(object), v_interfacesElemento, p_callback);
            PropertyInfo[] v_propiedades = v_interfacesElemento.SelectMany(p_tipoElemento => p_tipoElemento.GetProperties()).ToArray();
            // For example, a property Nombre of type string gets a field _Nombre of type string.
            Campo[] v_campos = v_propiedades.Select(p_propiedad => v_tipo.DefinirCampo("_" + p_propiedad.Name, p_propiedad.PropertyType, FieldAttributes.Private)).ToArray();
            // Argument p_indice + 1 skips this, so field k is assigned from argument k + 1. The
            // constructor's argument order is therefore the property order, and it must match the
            // column positions used by MoveNext.
            v_tipo.Insertar(new Constructor(
                MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.HideBySig | MethodAttributes.SpecialName | MethodAttributes.RTSpecialName, CallingConventions.HasThis, v_tipo.builder, v_propiedades.Select(p_propiedad => p_propiedad.PropertyType).ToArray(),
                p_this =>
                    Sentencia.Luego(
                    Sentencia.Luego(
                        Sentencia.Nop(),
                        v_campos.Select((p_campo, p_indice) => new
                        {
                            Parametro = Expresion.Parametro(p_indice + 1, p_campo.Nombre, p_campo.Tipo, Direccion.Entrada, null),
                            Campo = Expresion.Campo(p_this, p_campo)
                        }).Select(p_par => Sentencia.Asignacion(p_par.Campo, p_par.Parametro))
                    ),
                Sentencia.Return()
                )));
            // Zip pairs each property with the field created for it at the same index. The getters
            // are named get_<Name> and carry the same attributes as interface implementations
            // (public, final, virtual, new slot); unlike the enumerator's getters, no Sobrecarga
            // is used.
            v_tipo.Insertar(v_propiedades.Zip(v_campos, (p_info, p_campo) => new { Nombre = p_info.Name, Campo = p_campo }).Select(p_par =>
                   new Propiedad(p_par.Nombre, PropertyAttributes.None, new Metodo("get_" + p_par.Nombre, MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.VtableLayoutMask | MethodAttributes.SpecialName,
                        p_par.Campo.Tipo, DefinicionParametroMetodo.ParametrosVacios, p_this => Sentencia.Return(Expresion.Campo(p_this, p_par.Campo))))));
        }
    }
}

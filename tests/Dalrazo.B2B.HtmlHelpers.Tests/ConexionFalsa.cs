/*
 * Conexión ADO.NET falsa que hace de servidor Oracle en las pruebas: guarda cada orden que le
 * llega (texto, tipo, transacción y parámetros) y responde con lo que le indique la prueba.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Dalrazo.B2B.HtmlHelpers.Tests
{
    /// <summary>
    /// State starts as Closed, the enum's default. Open refuses a second Open on the same object
    /// until Close has run, while Close and Dispose never throw. Dispose records nothing, so
    /// Sucesos only shows "Close" after an explicit Close.
    /// </summary>
    internal class ConexionFalsa : IDbConnection
    {
        /// <summary>Órdenes ejecutadas.</summary>
        public readonly List<ComandoFalso> Comandos = new List<ComandoFalso>();

        /// <summary>Sucesos de la conexión y sus transacciones (Open, Begin, Commit, Rollback, Close).</summary>
        public readonly List<string> Sucesos = new List<string>();

        /// <summary>Respuesta del servidor a una orden: el valor devuelto o una tabla de filas.</summary>
        public Func<ComandoFalso, object> Servidor = p_comando => null;

        public string ConnectionString { get; set; }
        public int ConnectionTimeout { get { return 0; } }
        public string Database { get { return "FALSA"; } }
        public ConnectionState State { get; private set; }

        /// <summary>
        /// Each call logs "Begin" and returns a new transaction bound to this connection. The
        /// isolation-level overload ignores its level and comes through here, so it logs the same
        /// way.
        /// </summary>
        public IDbTransaction BeginTransaction() { Sucesos.Add("Begin"); return new TransaccionFalsa(this); }
        public IDbTransaction BeginTransaction(IsolationLevel p_nivel) { return BeginTransaction(); }
        public void ChangeDatabase(string p_bd) { }
        public void Close() { Sucesos.Add("Close"); State = ConnectionState.Closed; }
        /// <summary>
        /// The command's Connection is not set to this connection. The command keeps its own
        /// reference instead, so its executions are recorded here and answered by Servidor.
        /// </summary>
        public IDbCommand CreateCommand() { return new ComandoFalso(this); }
        public void Open()
        {
            if (State == ConnectionState.Open)
                throw new InvalidOperationException("La conexión ya está abierta.");
            Sucesos.Add("Open");
            State = ConnectionState.Open;
        }
        public void Dispose() { }
    }

    /// <summary>
    /// Commit and Rollback only append to the owning connection's Sucesos, so a test can check a
    /// Begin/Commit or Begin/Rollback sequence. Dispose records nothing.
    /// </summary>
    internal class TransaccionFalsa : IDbTransaction
    {
        private readonly ConexionFalsa conexion;

        public TransaccionFalsa(ConexionFalsa p_conexion) { conexion = p_conexion; }

        /// <summary>
        /// The package wrappers build their calls from p_transaccion.Connection, so this hands back
        /// the same fake connection that logs and answers.
        /// </summary>
        public IDbConnection Connection { get { return conexion; } }
        public IsolationLevel IsolationLevel { get { return IsolationLevel.ReadCommitted; } }
        public void Commit() { conexion.Sucesos.Add("Commit"); }
        public void Rollback() { conexion.Sucesos.Add("Rollback"); }
        public void Dispose() { }
    }

    internal class ComandoFalso : IDbCommand
    {
        private readonly ConexionFalsa servidor;

        public ComandoFalso(ConexionFalsa p_servidor) { servidor = p_servidor; Parameters = new ParametrosFalsos(); }

        public string CommandText { get; set; }
        public int CommandTimeout { get; set; }
        public CommandType CommandType { get; set; }
        public IDbConnection Connection { get; set; }
        public IDataParameterCollection Parameters { get; private set; }
        public IDbTransaction Transaction { get; set; }
        public UpdateRowSource UpdatedRowSource { get; set; }

        /// <summary>Parámetros de la orden en el orden en que se añadieron.</summary>
        public IEnumerable<ParametroFalso> Lista { get { return Parameters.Cast<ParametroFalso>(); } }

        public void Cancel() { }
        public IDbDataParameter CreateParameter() { return new ParametroFalso(); }
        public void Prepare() { }
        public void Dispose() { }

        /// <summary>
        /// Records the command itself, then asks Servidor for an answer and puts it in the first
        /// ReturnValue parameter, if there is one. A null answer, as from the default Servidor,
        /// becomes DBNull.Value, and the count returned is always 0.
        /// </summary>
        public int ExecuteNonQuery()
        {
            servidor.Comandos.Add(this);
            var v_respuesta = servidor.Servidor(this);
            var v_retorno = Lista.FirstOrDefault(p => p.Direction == ParameterDirection.ReturnValue);
            if (v_retorno != null)
                v_retorno.Value = v_respuesta ?? DBNull.Value;
            return 0;
        }

        /// <summary>
        /// The responder must return a DataTable here. Any other object fails the cast, and null
        /// fails when CreateDataReader is called on it.
        /// </summary>
        public IDataReader ExecuteReader()
        {
            servidor.Comandos.Add(this);
            return ((DataTable)servidor.Servidor(this)).CreateDataReader();
        }

        public IDataReader ExecuteReader(CommandBehavior p_comportamiento) { return ExecuteReader(); }
        /// <summary>
        /// Code under test must not use ExecuteScalar; it always throws.
        /// </summary>
        public object ExecuteScalar() { throw new NotSupportedException(); }
    }

    internal class ParametroFalso : IDbDataParameter
    {
        public DbType DbType { get; set; }
        public ParameterDirection Direction { get; set; }
        public bool IsNullable { get { return true; } }
        public string ParameterName { get; set; }
        public string SourceColumn { get; set; }
        public DataRowVersion SourceVersion { get; set; }
        public object Value { get; set; }
        public byte Precision { get; set; }
        public byte Scale { get; set; }
        public int Size { get; set; }
    }

    /// <summary>
    /// Name lookups compare ParameterName with ordinal string equality and cast each item to
    /// ParametroFalso. An unknown name gives -1, which the indexer and RemoveAt(string) pass on to
    /// ArrayList, where it throws ArgumentOutOfRangeException.
    /// </summary>
    internal class ParametrosFalsos : ArrayList, IDataParameterCollection
    {
        public object this[string p_nombre]
        {
            get { return this[IndexOf(p_nombre)]; }
            set { this[IndexOf(p_nombre)] = value; }
        }

        public bool Contains(string p_nombre) { return IndexOf(p_nombre) >= 0; }
        public int IndexOf(string p_nombre) { return FindIndex(p => ((ParametroFalso)p).ParameterName == p_nombre); }
        public void RemoveAt(string p_nombre) { RemoveAt(IndexOf(p_nombre)); }

        /// <summary>
        /// Scans from index 0 and stops at the first match, so with duplicate names the parameter
        /// added first wins.
        /// </summary>
        private int FindIndex(Predicate<object> p_condicion)
        {
            for (int i = 0; i < Count; i++)
                if (p_condicion(this[i]))
                    return i;
            return -1;
        }
    }
}

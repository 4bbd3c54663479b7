using System.Reflection.Emit;

namespace Dalrazo.B2B.HtmlHelpers.Bd.Sentencias
{
    /// <summary>
    /// Sentencia cuyo código se genera en un método en ejecución.
    /// </summary>
    internal interface ISentencia
    {
        /// <summary>
        /// Genera el código en bajo nivel de la sentencia.
        /// </summary>
        /// <param name="p_codigo">
        /// Generador de código.
        /// </param>
        void Generar(ILGenerator p_codigo);
    }
}

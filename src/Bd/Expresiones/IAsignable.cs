using System.Reflection.Emit;

namespace Dalrazo.B2B.HtmlHelpers.Bd.Expresiones
{
    /// <summary>
    /// Expresión a la que puede asignarse un valor (lado izquierdo de una asignación).
    /// </summary>
    internal interface IAsignable
    {
        /// <summary>
        /// Genera el código que almacena el valor de una expresión en esta.
        /// </summary>
        /// <param name="p_valor">
        /// Expresión cuyo valor se almacena.
        /// </param>
        /// <param name="p_codigo">
        /// Generador de código.
        /// </param>
        void Establecer(IExpresion p_valor, ILGenerator p_codigo);
    }
}

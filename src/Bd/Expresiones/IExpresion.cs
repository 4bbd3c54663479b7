using System.Reflection.Emit;

namespace Dalrazo.B2B.HtmlHelpers.Bd.Expresiones
{
    /// <summary>
    /// Expresión cuyo valor se deja en la pila al generar su código.
    /// </summary>
    internal interface IExpresion
    {
        /// <summary>
        /// Tipo del valor de la expresión.
        /// </summary>
        System.Type Tipo { get; }

        /// <summary>
        /// Genera el código que deja el valor de la expresión en la pila.
        /// </summary>
        /// <param name="p_codigo">
        /// Generador de código.
        /// </param>
        void Obtener(ILGenerator p_codigo);
    }
}

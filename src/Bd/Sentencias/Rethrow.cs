/*
 * Emits rethrow, which the runtime accepts only inside a catch handler.
 */
using System.Reflection.Emit;

namespace Dalrazo.B2B.HtmlHelpers.Bd.Sentencias
{
    internal class Rethrow : ISentencia
    {
        public void Generar(ILGenerator p_codigo)
        {
            p_codigo.Emit(OpCodes.Rethrow);
        }
    }
}

/*
 * Statement that emits no IL at all, an empty placeholder.
 */
using System.Reflection.Emit;

namespace Dalrazo.B2B.HtmlHelpers.Bd.Sentencias
{
    internal class Nop : ISentencia
    {
        public void Generar(ILGenerator p_codigo)
        {
        }
    }
}

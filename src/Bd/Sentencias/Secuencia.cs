/*
 * Joins two statements so the first one's IL comes before the second one's, and longer runs are
 * built by nesting Secuencia instances. Both parts must be non-null, since each is called without
 * a check.
 */
using System.Reflection.Emit;

namespace Dalrazo.B2B.HtmlHelpers.Bd.Sentencias
{
    internal class Secuencia : ISentencia
    {
        private ISentencia primera;
        private ISentencia segunda;

        public Secuencia(ISentencia p_primera, ISentencia p_segunda)
        {
            primera = p_primera;
            segunda = p_segunda;
        }

        public void Generar(ILGenerator p_codigo)
        {
            primera.Generar(p_codigo);
            segunda.Generar(p_codigo);
        }
    }
}

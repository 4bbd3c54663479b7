/*
 * Opens an exception block, emits the body inside its protected region, then closes the block.
 */
using System.Reflection.Emit;

namespace Dalrazo.B2B.HtmlHelpers.Bd.Sentencias
{
    internal class Try : ISentencia
    {
        private ISentencia cuerpo;

        public Try(ISentencia p_cuerpo)
        {
            cuerpo = p_cuerpo;
        }

        public void Generar(ILGenerator p_codigo)
        {
            p_codigo.BeginExceptionBlock();
            cuerpo.Generar(p_codigo);
            p_codigo.EndExceptionBlock();
        }
    }
}

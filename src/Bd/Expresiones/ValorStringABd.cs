using System;
using System.Reflection.Emit;

namespace Dalrazo.B2B.HtmlHelpers.Bd.Expresiones
{
    /// <summary>
    /// Convierte un texto en un valor para la base de datos: <see cref="DBNull.Value"/> si es nulo.
    /// </summary>
    internal class ValorStringABd : IExpresion
    {
        private IExpresion valor;

        public System.Type Tipo
        {
            get { return typeof(object); }
        }

        public ValorStringABd(IExpresion p_valor)
        {
            this.valor = p_valor;
        }

        public void Obtener(ILGenerator p_codigo)
        {
            Label etiquetaFin = p_codigo.DefineLabel();

            valor.Obtener(p_codigo);
            p_codigo.Emit(OpCodes.Dup);
            p_codigo.Emit(OpCodes.Brtrue, etiquetaFin);

            p_codigo.Emit(OpCodes.Pop);
            p_codigo.Emit(OpCodes.Ldsfld, typeof(DBNull).GetField("Value"));

            p_codigo.MarkLabel(etiquetaFin);
        }
    }
}

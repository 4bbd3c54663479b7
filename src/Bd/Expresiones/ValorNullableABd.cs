/*
 * Converts a T? into a database value: a T? without a value becomes DBNull.Value, and otherwise
 * its Value is boxed as T, so the result is always an object.
 */
using System;
using System.Reflection.Emit;

namespace Dalrazo.B2B.HtmlHelpers.Bd.Expresiones
{
    internal class ValorNullableABd<T> : IExpresion where T : struct
    {
        private IDireccionable valor;

        public Type Tipo
        {
            get { return typeof(object); }
        }

        public ValorNullableABd(IDireccionable p_valor)
        {
            this.valor = p_valor;
        }

        public void Obtener(ILGenerator p_codigo)
        {
            // The address is loaded because HasValue and Value are instance members of the struct,
            // called on its address.
            valor.ObtenerDireccion(p_codigo);

            Label etiquetaConValor = p_codigo.DefineLabel();
            Label etiquetaFin = p_codigo.DefineLabel();

            // Dup keeps the address for the later Value call; the no-value path pops it before
            // loading DBNull.Value, so both paths leave exactly one object.
            p_codigo.Emit(OpCodes.Dup);
            p_codigo.Emit(OpCodes.Call, typeof(T?).GetProperty("HasValue").GetGetMethod());
            // Short branch forms are enough here because each jump crosses only a few
            // instructions.
            p_codigo.Emit(OpCodes.Brtrue_S, etiquetaConValor);

            p_codigo.Emit(OpCodes.Pop);
            p_codigo.Emit(OpCodes.Ldsfld, typeof(DBNull).GetField("Value"));
            p_codigo.Emit(OpCodes.Br_S, etiquetaFin);

            p_codigo.MarkLabel(etiquetaConValor);
            p_codigo.Emit(OpCodes.Call, typeof(T?).GetProperty("Value").GetGetMethod());

            p_codigo.Emit(OpCodes.Box, typeof(T));

            p_codigo.MarkLabel(etiquetaFin);
        }
    }
}

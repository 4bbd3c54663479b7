/*
 * Builds IL that creates a T array sized to the number of element expressions, stores each
 * element's value at its index in order, and leaves the filled array on the stack.
 */
using System;
using System.Reflection.Emit;

namespace Dalrazo.B2B.HtmlHelpers.Bd.Expresiones
{
    internal class Array<T> : IExpresion
    {
        private IExpresion[] valores;

        public System.Type Tipo
        {
            get { return typeof(T[]); }
        }

        public Array(params IExpresion[] p_valores)
        {
            this.valores = p_valores;
        }

        public void Obtener(ILGenerator p_codigo)
        {
            p_codigo.Emit(OpCodes.Ldc_I4, valores.Length);
            p_codigo.Emit(OpCodes.Newarr, typeof(T));

            // The new array goes into a local so it can be reloaded for each element store and
            // once more as the final result.
            LocalBuilder variable = p_codigo.DeclareLocal(typeof(T[]));

            p_codigo.Emit(OpCodes.Stloc, variable);

            int posicion = 0;

            foreach (var valor in valores)
            {
                p_codigo.Emit(OpCodes.Ldloc, variable);
                p_codigo.Emit(OpCodes.Ldc_I4, posicion++);
                valor.Obtener(p_codigo);
                // Stelem with typeof(T) stores the element as is: no conversion is emitted, so
                // each element's value must already be a T.
                p_codigo.Emit(OpCodes.Stelem, typeof(T));
            }

            p_codigo.Emit(OpCodes.Ldloc, variable);
        }
    }
}

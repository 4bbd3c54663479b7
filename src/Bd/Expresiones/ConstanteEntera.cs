/*
 * Emits IL that pushes one fixed 32-bit integer, using the one-byte opcodes for 0 through 8 and
 * the general Ldc_I4 form for any other value.
 */
using System;
using System.Reflection.Emit;

namespace Dalrazo.B2B.HtmlHelpers.Bd.Expresiones
{
    internal class ConstanteEntera : IExpresion
    {
        private int valor;

        public System.Type Tipo
        {
            get { return typeof(int); }
        }

        public ConstanteEntera(int p_valor)
        {
            this.valor = p_valor;
        }

        public void Obtener(ILGenerator p_codigo)
        {
            // Example: 5 emits Ldc_I4_5, while 9 or -1 fall to the default branch and emit Ldc_I4
            // with the value as its operand.
            switch (valor)
            {
                case 0: p_codigo.Emit(OpCodes.Ldc_I4_0); break;
                case 1: p_codigo.Emit(OpCodes.Ldc_I4_1); break;
                case 2: p_codigo.Emit(OpCodes.Ldc_I4_2); break;
                case 3: p_codigo.Emit(OpCodes.Ldc_I4_3); break;
                case 4: p_codigo.Emit(OpCodes.Ldc_I4_4); break;
                case 5: p_codigo.Emit(OpCodes.Ldc_I4_5); break;
                case 6: p_codigo.Emit(OpCodes.Ldc_I4_6); break;
                case 7: p_codigo.Emit(OpCodes.Ldc_I4_7); break;
                case 8: p_codigo.Emit(OpCodes.Ldc_I4_8); break;
                default: p_codigo.Emit(OpCodes.Ldc_I4, valor); break;
            }
        }
    }
}

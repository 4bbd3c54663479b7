/*
 * Emits IL that turns a database value, already on the evaluation stack, into a Nullable<T>. The
 * value is compared with DBNull.Value: DBNull gives a Nullable<T> with no value, and any other value
 * goes through a conversion method into the Nullable<T>(T) constructor.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;
using Dalrazo.B2B.HtmlHelpers.Bd.Expresiones;

namespace Dalrazo.B2B.HtmlHelpers.Bd.Sentencias
{
    /// <summary>
    /// Convierte el valor de una expresión en un tipo nulable.
    /// </summary>
    /// <typeparam name="T">
    /// Tipo nulable que se creará con el valor.
    /// </typeparam>
    internal class ConvertirValorBd<T> : ISentencia
        where T : struct {

        /// <summary>
        /// Valor a convertir.
        /// </summary>
        private IExpresion valor;

        /// <summary>
        /// Método de conversión.
        /// </summary>
        private MethodInfo metodo;

        /// <summary>
        /// Crea una nueva instancia a partir del campo a convertir y del método a
        /// aplicar para la conversión.
        /// </summary>
        /// <param name="p_valor"></param>
        /// <param name="p_metodo"></param>
        public ConvertirValorBd(IExpresion p_valor, System.Reflection.MethodInfo p_metodo) {
            valor = p_valor;
            metodo = p_metodo;
        }

        /// <summary>
        /// Genera el código en bajo nivel de esta conversión.
        /// </summary>
        /// <param name="p_codigo">
        /// Generador de código.
        /// </param>
        public void Generar(ILGenerator p_codigo) {
            Label etiquetaConValor = p_codigo.DefineLabel();
            Label etiquetaFin = p_codigo.DefineLabel();

            // Dup keeps a copy of the value for the later call, and Ceq compares references with
            // the DBNull singleton, leaving 1 for DBNull and 0 otherwise.
            p_codigo.Emit(OpCodes.Dup);
            p_codigo.Emit(OpCodes.Ldsfld, typeof(DBNull).GetField("Value"));
            p_codigo.Emit(OpCodes.Ceq);
            // Brfalse_S jumps to etiquetaConValor when the value is not DBNull, so that label
            // marks the conversion path. Short branches are enough because the code in between is
            // only a few bytes.
            p_codigo.Emit(OpCodes.Brfalse_S, etiquetaConValor);

            // Si es un valor en blanco, nos cargamos el valor a convertir y cargamos un valor
            // nulo que inicializamos localmente.
            p_codigo.Emit(OpCodes.Pop);
            // A new local of type Nullable<T> is declared each time this statement is generated.
            // Initobj leaves it with no value, so null is pushed.
            LocalBuilder localValorNulo = p_codigo.DeclareLocal(typeof(Nullable<T>));
            p_codigo.Emit(OpCodes.Ldloca, localValorNulo);
            p_codigo.Emit(OpCodes.Initobj, typeof(Nullable<T>));
            p_codigo.Emit(OpCodes.Ldloc, localValorNulo);
            p_codigo.Emit(OpCodes.Br_S, etiquetaFin);

            p_codigo.MarkLabel(etiquetaConValor);
            // The method is called with the object left on the stack, and it must return a T,
            // because its result goes straight into the Nullable<T>(T) constructor.
            p_codigo.Emit(OpCodes.Call, metodo);
            p_codigo.Emit(OpCodes.Newobj, typeof(Nullable<T>).GetConstructor(new Type[] { typeof(T) }));

            p_codigo.MarkLabel(etiquetaFin);
            // Both paths arrive here with exactly one Nullable<T> on the stack.
        }
    }
}

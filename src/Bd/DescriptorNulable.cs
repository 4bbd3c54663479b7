/*
 * Static helpers for a value type T that build, but do not emit, the expression objects that turn
 * a raw database value into a nullable T and turn a nullable field back into a value the database
 * accepts.
 */
using System;
using System.Reflection;
using Dalrazo.B2B.HtmlHelpers.Bd.Expresiones;
using Dalrazo.B2B.HtmlHelpers.Bd.Sentencias;

namespace Dalrazo.B2B.HtmlHelpers.Bd
{
    /// <summary>
    /// Colabora en la generación del código proporcionando rutinas para campos tipo nulable.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    internal static class DescriptorNulable<T> where T : struct {

        /// <summary>
        /// Genera una expresión para convertir un valor obtenido de la base de datos en un tipo
        /// nulable.
        /// </summary>
        /// <param name="p_valorBd">
        /// Valor obtenido de la base de datos.
        /// </param>
        /// <param name="p_metodoConversion">
        /// Método estático con la misma funcionalidad que <see cref="Convert.ChangeType(object,Type)"/>.
        /// </param>
        /// <returns></returns>
        public static IExpresion Convertir(IExpresion p_valorBd, MethodInfo p_metodoConversion) {
            // The conversion method is passed through unchanged; nothing is checked or emitted
            // here.
            return new ValorBdANullable<T>(p_valorBd, p_metodoConversion);
        }

        /// <summary>
        /// Genera una expresión que convierte un campo de un tipo nulable en un valor que pueda
        /// ser incorporado a la base de datos.
        /// </summary>
        /// <param name="p_valor">
        /// Campo a convertir.
        /// </param>
        public static IExpresion ConvertirBd(IDireccionable p_valor) {
            // This only wraps the field; the code appears when the returned expression is
            // generated.
            return new ValorNullableABd<T>(p_valor);
        }
    }
}

using System;
using System.Reflection.Emit;

namespace Dalrazo.B2B.HtmlHelpers.Bd
{
    /// <summary>
    /// Método que puede insertarse en un tipo en ejecución.
    /// </summary>
    internal interface IMetodo {

        /// <summary>
        /// Tipo que devuelve el método (<see cref="System.Void"/> para no devolver nada).
        /// </summary>
        Type Resultado { get; }

        /// <summary>
        /// Definición de los parámetros (sin incluir el parámetro this) del método.
        /// </summary>
        DefinicionParametroMetodo[] Parametros { get; }

        /// <summary>
        /// Inserta el método dentro del tipo especificado.
        /// </summary>
        /// <param name="p_tipo">
        /// Generador del tipo al que pertenecerá el método.
        /// </param>
        /// <returns>Generador del método insertado.</returns>
        MethodBuilder Generar(TypeBuilder p_tipo);
    }
}

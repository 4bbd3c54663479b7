/*
 * A statement that stores the value of an expression into an assignable target, such as a property
 * or a variable.
 */
using System.Reflection.Emit;
using Dalrazo.B2B.HtmlHelpers.Bd.Expresiones;

namespace Dalrazo.B2B.HtmlHelpers.Bd.Sentencias
{
    /// <summary>
    /// Representa una expresión de asignación (i.e. la instrucción cuya ejecución obtiene
    /// la evaluación de una expresión lado derecho y la almacena en una expresión lado
    /// izquierdo.
    /// </summary>
    internal class Asignacion : ISentencia {

        /// <summary>
        /// Expresión lvalue a la que se le asigna un valor.
        /// </summary>
        private IAsignable asignable;

        /// <summary>
        /// Expresión a evaluar para establecer el valor de la expresión lado izquierdo.
        /// </summary>
        private IExpresion valor;

        //            //
        // Interfaz.  //
        //            //

        /// <summary>
        /// Crea una nueva instancia a partir de la variable a la que asignar y la expresión
        /// que obtiene el nuevo valor.
        /// </summary>
        /// <param name="p_asignable">
        /// Expresión lvalue (es decir a la izquierda del operador de asignación) que se verá
        /// transformada.
        /// </param>
        /// <param name="p_valor">
        /// Expresión que será evaluada para dar un valor a la asignación que se realizará.
        /// </param>
        public Asignacion(IAsignable p_asignable, IExpresion p_valor) {
            // Both parts are kept until Generar, and no type check between them happens here.
            asignable = p_asignable;
            valor = p_valor;
        }

        /// <summary>
        /// Genera el código en bajo nivel de la asignación de valor a la expresión indicada.
        /// </summary>
        /// <param name="p_codigo">
        /// Generador de código.
        /// </param>
        public void Generar(ILGenerator p_codigo) {
            // Generation is left to the target, which receives both the value expression and the
            // generator. The target therefore decides the order in which a receiver and the value
            // are pushed before the store; a property setter call, for instance, needs its object
            // on the stack before the value.
            asignable.Establecer(valor, p_codigo);
        }
    }
}

/*
 * A catch handler node. It opens a handler for the exception variable's type, lets that variable
 * initialize itself from the caught object, then emits the handler body.
 */
using System.Reflection.Emit;
using Dalrazo.B2B.HtmlHelpers.Bd.Expresiones;

namespace Dalrazo.B2B.HtmlHelpers.Bd.Sentencias
{
    /// <summary>
    /// Representa un bloque catch.
    /// </summary>
    internal class Catch : ISentencia {

        /// <summary>
        /// Variable en la que se guardará la excepción.
        /// </summary>
        private Excepcion excepcion;

        /// <summary>
        /// Cuerpo del bloque catch.
        /// </summary>
        private ISentencia cuerpo;

        //           // 
        // Interfaz. //
        //           // 

        /// <summary>
        /// Crea una instancia a partir del tipo de excepción que deseamos capturar y el
        /// cuerpo del bloque de excepciones.
        /// </summary>
        /// <param name="p_excepcion">
        /// Almacena la excepción producida.
        /// </param>
        /// <param name="p_cuerpo">
        /// Función a llamar cuando se produzca la excepción.
        /// </param>
        public Catch(Excepcion p_excepcion, ISentencia p_cuerpo) {
            excepcion = p_excepcion;
            cuerpo = p_cuerpo;
        }

        /// <summary>
        /// Genera el código en bajo nivel de este bloque catch.
        /// </summary>
        /// <param name="p_codigo">
        /// Generador de código.
        /// </param>
        public void Generar(ILGenerator p_codigo) {
            // BeginCatchBlock ends the protected region, or the previous handler, of the open
            // exception block, so this node must be generated inside a Try, after its body.
            p_codigo.BeginCatchBlock(excepcion.Tipo);
            // On entry to a handler, the caught exception is the only value on the stack, so the
            // variable is initialized before any body code can disturb it.
            excepcion.Inicializar(p_codigo);
            cuerpo.Generar(p_codigo);
        }
    }
}

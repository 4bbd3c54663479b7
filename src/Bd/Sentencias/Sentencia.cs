/*
 * Factory and combinator methods for the statement tree used by the IL generator. Each method only
 * builds an ISentencia object, and no IL is emitted until Generar is called on the finished tree.
 * Luego, LuegoSi and the Try overloads compose statements into sequences, while Catch, Si,
 * Llamada, Return and Throw create the individual nodes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Dalrazo.B2B.HtmlHelpers.Bd.Expresiones;

namespace Dalrazo.B2B.HtmlHelpers.Bd.Sentencias
{
    /// <summary>
    /// Fábrica de sentencias.
    /// </summary>
    internal static class Sentencia {

        /// <summary>
        /// Crea una sentencia de asignación.
        /// </summary>
        /// <param name="p_asignable">
        /// Expresión lvalue a la izquierda del operador de asignación.
        /// </param>
        /// <param name="p_valor">
        /// Expresión a la derecha del operador de asignación.
        /// </param>
        /// <returns>Instancia a la sentencia creada.</returns>
        public static ISentencia Asignacion(IAsignable p_asignable, IExpresion p_valor) {
            // The target and value are stored as given; the code is produced in
            // Asignacion.Generar.
            return new Asignacion(p_asignable, p_valor);
        }

        /// <summary>
        /// Crea una sentencia que obtiene el control cuando se da el error (bloque
        /// <see cref="Try"/>. Tiene que estar incluido en un bloque <see cref="Try"/>.
        /// </summary>
        /// <param name="p_excepcion">
        /// Variable en la que se depositará la excepción.
        /// </param>
        /// <param name="p_cuerpo">
        /// Cuerpo de la función que será llamada.
        /// </param>
        /// <returns></returns>
        public static Catch Catch(Excepcion p_excepcion, ISentencia p_cuerpo) {
            // The returned block only works inside a Try, because generating it begins a catch
            // handler of the surrounding exception block.
            return new Catch(p_excepcion, p_cuerpo);
        }

        /// <summary>
        /// Crea una sentencia que obtiene el control cuando se da el error (bloque
        /// <see cref="Try"/>. Tiene que estar incluido en un bloque <see cref="Try"/>.
        /// </summary>
        /// <typeparam name="TExcepcion">
        /// Tipo de excepción que puede recibir este manejador.
        /// </typeparam>
        /// <param name="p_cuerpo">
        /// Cuerpo de la función que será llamada.
        /// </param>
        public static Catch Catch<TExcepcion>(System.Func<Excepcion, ISentencia> p_cuerpo) {
            // The exception variable is created before the body, so the body function can refer to
            // it; the handler then uses this same instance.
            Excepcion excepcion = new Excepcion(typeof (TExcepcion));
            // The body function is called once, here, at build time.
            ISentencia cuerpo = p_cuerpo(excepcion);
            return new Catch(excepcion, cuerpo);
        }

        /// <summary>
        /// Convierte el valor de una base de datos en un valor nulable de <see cref="T"/>.
        /// </summary>
        /// <typeparam name="T">
        /// Tipo nulable que se creará con el valor.
        /// </typeparam>
        /// <param name="p_valor"></param>
        /// <param name="p_metodo"></param>
        /// <returns></returns>
        public static ConvertirValorBd<T> ConvertirValorBd<T>(IExpresion p_valor, MethodInfo p_metodo)
            where T : struct {
            // T is the non-nullable struct; the statement produces a Nullable<T> from the database
            // value.
            return new ConvertirValorBd<T>(p_valor, p_metodo);
        }

        /// <summary>
        /// Crea una sentencia que ejecuta una sentencia a partir de una expresión booleana.
        /// </summary>
        /// <param name="p_condicion">
        /// Expresión a evaluar.
        /// </param>
        /// <param name="p_entonces">
        /// Sentencia a ejecutar si la expresión se evalúa a <see cref="bool.True"/>.
        /// </param>
        /// <returns></returns>
        public static Si Si(IExpresion p_condicion, ISentencia p_entonces) {
            // No else branch is given, so Si receives null for it.
            return new Si(p_condicion, p_entonces, null);
        }

        /// <summary>
        /// Crea una sentencia que ejecuta una sentencia a partir de una expresión booleana.
        /// </summary>
        /// <param name="p_condicion">
        /// Expresión a evaluar.
        /// </param>
        /// <param name="p_entonces">
        /// Sentencia a ejecutar si la expresión se evalúa a <see cref="bool.True"/>.
        /// </param>
        /// <param name="p_sino">
        /// Sentencia a ejecutar si la expresión se evalúa a <see cref="bool.False"/>.
        /// </param>
        /// <returns></returns>
        public static Si Si(IExpresion p_condicion, ISentencia p_entonces, ISentencia p_sino) {
            // Either branch may be a whole sequence built with Luego.
            return new Si(p_condicion, p_entonces, p_sino);
        }

        /// <summary>
        /// Crea una sentencia que implementa una invocación de un método estático.
        /// </summary>
        /// <param name="p_nombre">
        /// Nombre del método a invocar.
        /// </param>
        /// <param name="p_tipo">
        /// Tipo sobre el que se buscará p_nombre.
        /// </param>
        /// <param name="p_parametros">
        /// Parámetros que pasar a la invocación.
        /// </param>
        /// <returns>Sentencia devuelta.</returns>
        public static ISentencia Llamada(string p_nombre, System.Type p_tipo, params IExpresion[] p_parametros) {
            // A null receiver marks the call as static, so p_nombre is looked up as a static
            // method on p_tipo.
            return new Llamada(null, p_nombre, p_tipo, p_parametros);
        }

        /// <summary>
        /// Crea una sentencia que implementa una invocación de un método.
        /// </summary>
        /// <param name="p_receptor">
        /// Expresión que apunta al objetivo de la invocación.
        /// </param>
        /// <param name="p_nombre">
        /// Nombre del método a invocar.
        /// </param>
        /// <param name="p_tipo">
        /// Tipo sobre el que se buscará p_nombre.
        /// </param>
        /// <param name="p_parametros">
        /// Parámetros que pasar a la invocación.
        /// </param>
        /// <returns>Sentencia devuelta.</returns>
        public static ISentencia Llamada(IExpresion p_receptor, string p_nombre, System.Type p_tipo, params IExpresion[] p_parametros) {
            // The receiver expression supplies the instance on which the method is called.
            return new Llamada(p_receptor, p_nombre, p_tipo, p_parametros);
        }

        /// <summary>
        /// Crea una sentencia vacía.
        /// </summary>
        /// <returns>Sentencia devuelta.</returns>
        public static ISentencia Nop() {
            // A Nop can start a chain of Luego calls when the first real statement is not known in
            // advance.
            return new Nop();
        }

        /// <summary>
        /// Crea una sentencia que propaga una excepción.
        /// </summary>
        /// <returns>Sentencia devuelta.</returns>
        public static Rethrow Rethrow() {
            // The statement is only valid inside a catch handler, because rethrow IL is rejected
            // anywhere else.
            return new Rethrow();
        }


        /// <summary>
        /// Crea una sentencia que deja el método actual.
        /// </summary>
        /// <returns>Sentencia devuelta.</returns>
        public static Return Return() {
            // The value passed is null, for methods that return void.
            return Return(null);
        }

        /// <summary>
        /// Crea una sentencia que deja el método actual.
        /// </summary>
        /// <param name="p_valor">
        /// Valor de lo que devolvemos.
        /// </param>
        /// <returns>Sentencia devuelta.</returns>
        public static Return Return(IExpresion p_valor) {
            // A null p_valor is how Return() builds a return that carries no value.
            return new Return(p_valor);
        }

        /// <summary>
        /// Une dos sentencias análogas a un operador de secuencia.
        /// </summary>
        /// <param name="p_primera">
        /// Cuerpo de la sentencia principal.
        /// </param>
        /// <param name="p_segunda">
        /// Sentencia a ejecutar después de p_primera.
        /// </param>
        /// <returns>Sentencia devuelta.</returns>
        public static ISentencia Luego(this ISentencia p_primera, ISentencia p_segunda) {
            // This builds a binary Secuencia, so chained calls nest to the left:
            // a.Luego(b).Luego(c) gives Secuencia(Secuencia(a, b), c), which runs a, b, c in that
            // order.
            return new Secuencia(p_primera, p_segunda);
        }

        /// <summary>
        /// Unifica varias sentencias en una secuencia.
        /// </summary>
        /// <param name="p_primera"></param>
        /// <param name="p_continuacion"></param>
        /// <returns></returns>
        public static ISentencia Luego(this ISentencia p_primera, IEnumerable<ISentencia> p_continuacion) {
            // DefaultIfEmpty on an empty sequence yields just p_primera, so the fold always has a
            // first element. With the continuation [b, c], the list is [a, b, c] and Aggregate
            // gives Secuencia(Secuencia(a, b), c).
            var resultado = Enumerable.Empty<ISentencia>()
                .DefaultIfEmpty(p_primera)
                .Concat(p_continuacion)
                .Aggregate((a, b) => a.Luego(b));
            // With an empty continuation the fold has a single element, so p_primera itself is
            // returned, with no wrapping.
            return resultado;
        }

        /// <summary>
        /// Añade una sentencia condicional a una secuencia.
        /// </summary>
        /// <param name="p_primera">
        /// Cuerpo de la sentencia principal.
        /// </param>
        /// <param name="p_condicion">
        /// Condición a partir de la que se ejecutará la sentencia.
        /// </param>
        /// <param name="p_segunda">
        /// Sentencia a ejecutar después de p_primera si se cumple la condición.
        /// </param>
        /// <returns>Sentencia devuelta.</returns>
        public static ISentencia LuegoSi(this ISentencia p_primera, bool p_condicion, System.Func<ISentencia> p_segunda) {
            // The condition is a plain bool evaluated while the tree is built, not at run time.
            // p_segunda is a function, so its statement is only created when the condition is
            // true.
            return p_condicion ? new Secuencia(p_primera, p_segunda()) : p_primera;
        }

        /// <summary>
        /// Crea una sentencia que propaga un error.
        /// </summary>
        /// <param name="p_excepcion">
        /// Tipo de la error que se propagará enmascarado dentro del CLR.
        /// </param>
        /// <returns>Sentencia devuelta.</returns>
        public static Throw Throw(System.Type p_excepcion) {
            // Only the exception type is given; no message or inner exception is passed here.
            return new Throw(p_excepcion);
        }

        /// <summary>
        /// Crea una sentencia que gestiona los bloques finally y catch.
        /// </summary>
        /// <param name="p_cuerpo">
        /// Cuerpo de la sentencia principal.
        /// </param>
        /// <returns>Sentencia devuelta.</returns>
        /// <seealso cref="Try(ISentencia,Catch[])"/>
        public static Try Try(ISentencia p_cuerpo) {
            // The body is wrapped as it is, with no catch blocks.
            return new Try(p_cuerpo);
        }

        /// <summary>
        /// Crea una sentencia que gestiona los bloques finally y catch.
        /// </summary>
        /// <param name="p_cuerpo">
        /// Cuerpo de la sentencia principal.
        /// </param>
        /// <param name="p_bloquesCatch">
        /// Bloques catch a añadir a continuación del cuerpo.
        /// </param>
        /// <returns>Sentencia devuelta.</returns>
        /// <seealso cref="Try(ISentencia)"/>
        public static Try Try(ISentencia p_cuerpo, params Catch[] p_bloquesCatch) {
            // Catch blocks are appended to the body as a sequence inside the Try, because each
            // Catch begins its handler right after the code already emitted in the same exception
            // block. With no catches, Luego returns the body itself.
            ISentencia cuerpo = p_cuerpo.Luego(p_bloquesCatch);
            // The combined sequence becomes the single body of the Try.
            return new Try(cuerpo);
        }
    }
}

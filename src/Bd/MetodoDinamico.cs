/*
 * Builds a standalone DynamicMethod whose signature copies an existing MethodInfo and whose body
 * comes from a statement-building function. Generar reads the name, return type and parameters
 * from that info and emits the body. GenerarDelegado then turns the result into a delegate of the
 * requested type. Attribute lookups through IDecorable are answered from the same MethodInfo, so
 * code that reads attributes sees those placed on the source method.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Dalrazo.B2B.HtmlHelpers.Bd.Expresiones;
using Dalrazo.B2B.HtmlHelpers.Bd.Sentencias;

namespace Dalrazo.B2B.HtmlHelpers.Bd
{
    /// <summary>
    /// Implementa las herramientas necesarias para generar métodos dinámicos.
    /// </summary>
    internal class MetodoDinamico : IDecorable {


        //            //
        // Campos.    //
        //            //

        /// <summary>
        /// Información de partida para la generación del método.
        /// </summary>
        private readonly MethodInfo info;

        /// <summary>
        /// Función para la generación del cuerpo del método.
        /// </summary>
        private readonly Func<This, ISentencia> cuerpo;


        //           //
        // Interfaz. //
        //           //

        /// <summary>
        /// Crea una nueva instancia a partir de información del método (obtenido de la
        /// interfaz), el cuerpo y un nombre para el método.
        /// </summary>
        /// <param name="p_info">
        /// Información que identifica a este método y sus parámetros.
        /// </param>
        /// <param name="p_cuerpo">
        /// Función a la que le pasaremos una expresión de tipo <see cref="This"/> (suponemos
        /// que el objeto es el propietario de este método, de tal forma que no se corre
        /// ningún riesgo usando <see cref="IExpresion.ConvertirA"/> para los campos no 
        /// estático. A partir de ahí, la función creará las sentencias que envolverán al
        /// cuerpo en sí.
        /// </param>
        public MetodoDinamico(MethodInfo p_info, Func<This, ISentencia> p_cuerpo) {
            info = p_info;
            cuerpo = p_cuerpo;
        }

        /// <summary>
        /// Busca el primer atributo de la clase especificada que exista sobre este método.
        /// </summary>
        /// <typeparam name="T">
        /// Tipo del atributo buscado.
        /// </typeparam>
        /// <returns>
        /// Instancia del atributo buscado, o nulo si no existe.
        /// </returns>
        /// <exception cref="AmbiguousMatchException">
        /// Se ha encontrado más de un atributo de la clase especificada sobre este método.
        /// </exception>
        public T ObtenerAtributo<T>() {
            // Only attributes declared directly on the method count, since inherit is false. No
            // match gives null, and more than one match makes SingleOrDefault throw.
            object res = info.GetCustomAttributes(typeof(T), false).SingleOrDefault();
            return (T) res;
        }

        /// <summary>
        /// Devuelve el método dinámico correspondiente a la información proporcionada al
        /// construirlo.
        /// </summary>
        /// <returns></returns>
        public DynamicMethod Generar() {
            // GetParameters never includes the instance, so the parameter list holds only the
            // declared parameters, in order.
            Type[] tiposParametros =
                (from p_info in info.GetParameters()
                 select p_info.ParameterType).ToArray();

            // The method is owned by MetodoDinamico's type with skipVisibility set to false, so
            // its code obeys the normal access checks on the members it touches.
            DynamicMethod metodo = new DynamicMethod(info.Name, info.ReturnType, tiposParametros,
                typeof(MetodoDinamico), false);

            // Position 0 stands for the return value, so parameters are numbered from 1. For
            // parameters a and b, this defines a at 1 and b at 2.
            int pos = 1;
            foreach (ParameterInfo p_info in info.GetParameters()) {
                metodo.DefineParameter(pos,
                    (p_info.IsIn ? ParameterAttributes.In : ParameterAttributes.None) |
                    (p_info.IsOut ? ParameterAttributes.Out : ParameterAttributes.None),
                    p_info.Name);
                ++pos;
            }

            ILGenerator codigo = metodo.GetILGenerator();

            // The body receives null instead of a This expression, because a DynamicMethod built
            // with this constructor is static and has no instance to refer to.
            cuerpo.Invoke(null)
                .Generar(codigo);

            return metodo;
        }

        /// <summary>
        /// Genera el método y devuelve un objeto delegado que lo referencia.
        /// </summary>
        /// <param name="p_tipo">
        /// Tipo de delegado deseado.
        /// </param>
        /// <returns>Delegado al método indicado.</returns>
        public Delegate GenerarDelegado(Type p_tipo) {
            // CreateDelegate completes the method. p_tipo must match the method's signature, or
            // the call throws.
            return Generar().CreateDelegate(p_tipo);
        }
    }
}

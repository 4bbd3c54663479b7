/*
 * Describes methods to be emitted into a dynamic type. DefinicionParametroMetodo records one
 * parameter's name, type and In/Out direction. Metodo holds a name, attributes, return type,
 * parameter list and body function, and its Generar defines the method on a TypeBuilder and emits
 * the body. MetodoSobrecargado wraps a Metodo and also maps it onto an existing method, so that
 * the generated method overrides or implements that one. Both classes share IMetodo, which is the
 * interface that Tipo and Propiedad call.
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
    /// Almacena la información necesaria para generar un parámetro de un método.
    /// </summary>
    internal class DefinicionParametroMetodo {


        //            //
        // Campos.    //
        //            //

        /// <summary>
        /// Devuelve el nombre del parámetro.
        /// </summary>
        public string Nombre { get; private set; }

        /// <summary>
        /// Devuelve el tipo del parámetro.
        /// </summary>
        public Type Tipo { get; private set; }

        /// <summary>
        /// Indica si el parámetro es de entrada o no.
        /// </summary>
        public bool DeEntrada { get; private set; }

        /// <summary>
        /// Indica si el parámetro es de salida o no.
        /// </summary>
        public bool DeSalida { get; private set; }


        //             //
        // Estáticos.  //
        //             //

        /// <summary>
        /// Devuelve el conjunto de parámetros de un método sin parámetros.
        /// </summary>
        public static readonly DefinicionParametroMetodo[] ParametrosVacios = new DefinicionParametroMetodo[0];


        //             //
        // Interface   //
        //             //

        /// <summary>
        /// Crea una nueva instancia a partir del nombre del parámetro, su tipo y si es de entrada
        /// o de salida.
        /// </summary>
        /// <param name="p_nombre">
        /// Nombre del parámetro.
        /// </param>
        /// <param name="p_tipo">
        /// Tipo del parámetro.
        /// </param>
        /// <param name="p_deEntrada">
        /// Indica si es un parámetro de entrada.
        /// </param>
        /// <param name="p_deSalida">
        /// Indica si es un parámetro de salida.
        /// </param>
        public DefinicionParametroMetodo(string p_nombre, Type p_tipo, bool p_deEntrada, bool p_deSalida) {
            // Values are stored as given; DeEntrada and DeSalida later become the In and Out
            // parameter attributes.
            Nombre = p_nombre;
            Tipo = p_tipo;
            DeEntrada = p_deEntrada;
            DeSalida = p_deSalida;
        }
    }


    /// <summary>
    /// Almacena un método por defecto (no sobrecargado).
    /// </summary>
    internal class Metodo : IMetodo {


        //            //
        // Campos.    //
        //            //

        /// <summary>
        /// Nombre del método. El nombre nunca debe contener espacios en blanco. No
        /// puede ser nulo o vacío.
        /// </summary>
        private string nombre;

        /// <summary>
        /// Atributos del método.
        /// </summary>
        private MethodAttributes atributos;

        /// <summary>
        /// Devuelve el tipo que devuelve el método (<see cref="System.Void"/> para no
        /// devolver nada. No puede ser nulo.
        /// </summary>
        public Type Resultado { get; private set; }

        /// <summary>
        /// Devuelve la definición de los parámetros (sin incluir el parámetro this)
        /// de este método.
        /// </summary>
        public DefinicionParametroMetodo[] Parametros { get; private set; }

        /// <summary>
        /// Función que toma como parámetro una expresión que representa el parámetro this y
        /// que devuelve una sentencia que implementa el método.
        /// </summary>
        private readonly Func<This, ISentencia> cuerpo;

        //             //
        // Interface   //
        //             //

        /// <summary>
        /// Crea una nueva instancia a partir de toda la definición del método.
        /// </summary>
        /// <param name="p_nombre">
        /// Nombre del método. El nombre nunca debe contener espacios en blanco. No
        /// puede ser nulo o vacío.
        /// </param>
        /// <param name="p_atributos">
        /// Atributos del método.
        /// </param>
        /// <param name="p_resultado">
        /// Tipo que devuelve el método (<see cref="System.Void"/> para no
        /// devolver nada. No puede ser nulo.
        /// </param>
        /// <param name="p_parametros">
        /// Información sobre los parámetros de entrada que usará este método (sin inclur el 
        /// parámetro this).
        /// </param>
        /// <param name="p_cuerpo">
        /// Función que toma como parámetro una expresión que representa el parámetro this y
        /// que devuelve una sentencia que implementa el método.
        /// </param>
        public Metodo(string p_nombre, MethodAttributes p_atributos, Type p_resultado,
            DefinicionParametroMetodo[] p_parametros, Func<This, ISentencia> p_cuerpo) {
            // Nothing is defined here; the builder calls happen only when Generar receives the
            // target TypeBuilder.
            nombre = p_nombre;
            atributos = p_atributos;
            Resultado = p_resultado;
            Parametros = p_parametros;
            cuerpo = p_cuerpo;
        }
        
        /// <summary>
        /// Inserta el método dentro del tipo especificado.
        /// </summary>
        /// <param name="p_tipo"></param>
        /// <returns></returns>
        public MethodBuilder Generar(TypeBuilder p_tipo) {
            // The signature is the parameter types in list order, without this; ParametrosVacios
            // yields an empty array and so a method with no parameters.
            Type[] parametrosDeEntrada = (
                from p_parametro in Parametros
                select p_parametro.Tipo
                ).ToArray();

            // Whether the method is instance or static, virtual or not, is decided entirely by the
            // stored attributes.
            MethodBuilder metodo = p_tipo.DefineMethod(nombre, atributos, Resultado, parametrosDeEntrada);

            // DefineParameter counts from 1 because position 0 stands for the return value. For
            // Parametros [("id", int, true, false)], this calls DefineParameter(1, In, "id").
            int pos = 1;
            foreach (DefinicionParametroMetodo p_parametro in Parametros) {
                metodo.DefineParameter(pos,
                    (p_parametro.DeEntrada ? ParameterAttributes.In : ParameterAttributes.None) |
                    (p_parametro.DeSalida ? ParameterAttributes.Out : ParameterAttributes.None),
                    p_parametro.Nombre);
                ++pos;
            }

            ILGenerator codigo = metodo.GetILGenerator();
            // The This expression is built from the TypeBuilder, so the body can refer to an
            // instance of the type that is still being defined.
            This thisPtr = Expresion.This(p_tipo);

            // The body function runs here, at generation time, so any field it refers to must
            // already have been defined on the type.
            ISentencia sentencia = cuerpo.Invoke(thisPtr);
            // The emitted IL is exactly what the statement produces and nothing appends a final
            // ret, so the body must end by leaving the method, for example with a Return.
            sentencia.Generar(codigo);

            return metodo;
        }

        /// <summary>
        /// Crea una instancia de este método sobrecargado.
        /// </summary>
        /// <param name="p_info">
        /// Información sobre el método que sobrecarga.
        /// </param>
        /// <returns></returns>
        public MetodoSobrecargado Sobrecarga(MethodInfo p_info) {
            // The returned wrapper shares this Metodo. Only the wrapper should be inserted into a
            // type; inserting both would define the method twice.
            return new MetodoSobrecargado(p_info, this);
        }
    }


    /// <summary>
    /// Implementa un método sobrecargado.
    /// </summary>
    internal class MetodoSobrecargado : IMetodo {
        /// <summary>
        /// Información sobre el método que sobrecarga.
        /// </summary>
        private MethodInfo metodoInfo;

        /// <summary>
        /// Método que sobrecarga (o utiliza, de otro modo) metodoInfo.
        /// </summary>
        private IMetodo metodo;

        /// <summary>
        /// Tipo de dato que el método devuelve o <see cref="System.Void"/>.
        /// </summary>
        public Type Resultado { get { return metodo.Resultado; } }

        /// <summary>
        /// Devuelve la definición de los parámetros (sin incluir el parámetro this)
        /// de este método.
        /// </summary>
        public DefinicionParametroMetodo[] Parametros { get { return metodo.Parametros; } }

        /// <summary>
        /// The wrapped method is stored as IMetodo, so Resultado and Parametros are read from it on
        /// every access.
        /// </summary>
        public MetodoSobrecargado(MethodInfo p_info, Metodo p_metodo) {
            metodoInfo = p_info;
            metodo = p_metodo;
        }

        /// <summary>
        /// Inserta el método dentro del tipo especificado.
        /// </summary>
        /// <param name="p_tipo"></param>
        /// <returns></returns>
        public MethodBuilder Generar(TypeBuilder p_tipo) {
            // The method is defined first because DefineMethodOverride needs the resulting
            // MethodBuilder as the body of the mapping.
            MethodBuilder method = metodo.Generar(p_tipo);
            // This maps the new method onto metodoInfo, which must belong to a base class or
            // interface of the type. The body must be virtual, so the wrapped Metodo's attributes
            // need Virtual for CreateType to accept the mapping.
            p_tipo.DefineMethodOverride(method, metodoInfo);
            return method;
        }
    }
}

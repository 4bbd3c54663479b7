/*
 * Describes a constructor of a dynamic type: its attributes, calling convention, parameter types
 * and a function that builds its body. Generar defines it on a TypeBuilder, emits the body and
 * keeps the ConstructorBuilder in a public field.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;
using Dalrazo.B2B.HtmlHelpers.Bd.Expresiones;
using Dalrazo.B2B.HtmlHelpers.Bd.Sentencias;

namespace Dalrazo.B2B.HtmlHelpers.Bd {
    /// <summary>
    /// Representa un constructor en ejecución.
    /// </summary>
    internal class Constructor {

        //           //
        // Campos.   //
        //           //

        /// <summary>
        /// Determina el tipo al que devuelve.
        /// </summary>
        public Type Resultado { get; set; }

        /// <summary>
        /// Determina los tipos que usa como parámetro de entrada.
        /// </summary>
        public Type[] Parametros { get; private set; }

        /// <summary>
        /// Builder con las funciones de generación del código.
        /// </summary>
        public ConstructorBuilder builder;

        /// <summary>
        /// Atributos del método.
        /// </summary>
        private MethodAttributes atributos;
        
        /// <summary>
        /// Convención de llamada.
        /// </summary>
        private CallingConventions convencionLlamada;

        /// <summary>
        /// Función para la escritura del cuerpo.
        /// </summary>
        private Func<This, ISentencia> cuerpo;


        //             //
        // Interface.  //
        //             //

        /// <summary>
        /// Constructor de instancias.
        /// </summary>
        /// <param name="p_atributos">
        /// </param>
        /// <param name="p_convencionLlamada">
        /// </param>
        /// <param name="p_resultado">
        /// </param>
        /// <param name="p_parametros">
        /// </param>
        /// <param name="p_cuerpo">
        /// </param>
        public Constructor(
            MethodAttributes p_atributos,
            CallingConventions p_convencionLlamada,
            Type p_resultado,
            Type[] p_parametros,
            Func<This, ISentencia> p_cuerpo) {
            atributos = p_atributos;
            convencionLlamada = p_convencionLlamada;
            Resultado = p_resultado;
            Parametros = p_parametros;
            cuerpo = p_cuerpo;
        }

        /// <summary>
        /// This must run before CreateType; Tipo.Generar calls it first, before properties and
        /// methods.
        /// </summary>
        public ConstructorBuilder Generar(TypeBuilder p_tipo) {
            // DefineConstructor adds no code of its own, not even a call to the base constructor.
            // The body must make that call itself when one is needed, and it must end with a
            // return.
            builder = p_tipo.DefineConstructor(
                atributos,
                convencionLlamada,
                Parametros);

            ILGenerator codigo = builder.GetILGenerator();
            // The This expression refers to the type being built, which gives the body access to
            // the new instance and its fields.
            This thisPtr = Expresion.This(p_tipo);
            
            cuerpo.Invoke(thisPtr)
                .Generar(codigo);

            // The same builder is also left in the builder field, where it can still be read after
            // generation.
            return builder;
        }
    }
}

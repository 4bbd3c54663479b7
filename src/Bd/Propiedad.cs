/*
 * Describes a read-only property of a dynamic type that is backed by one getter. Generar defines
 * the property on the TypeBuilder, generates the getter into the same type and links the two.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace Dalrazo.B2B.HtmlHelpers.Bd {
    /// <summary>
    /// Contiene la información necesaria para generar una propiedad.
    /// </summary>
    internal class Propiedad {

        //            //
        // Campos.    //
        //            //

        /// <summary>
        /// Nombre de la propiedad. El nombre nunca debe contener espacios en blanco. No
        /// puede ser nulo o vacío.
        /// </summary>
        private string nombre;

        /// <summary>
        /// Atributos de la propiedad.
        /// </summary>
        private PropertyAttributes atributos;
        
        /// <summary>
        /// Método de lectura de la propiedad (si lo tiene).
        /// </summary>
        private IMetodo metodoGet;

        
        //             //
        // Interface   //
        //             //

        /// <summary>
        /// Crea una instancia a partir de la información básica de la propiedad.
        /// </summary>
        /// <param name="p_nombre">
        /// Nombre de la propiedad.
        /// </param>
        /// <param name="p_atributos">
        /// Atributos de la propiedad.
        /// </param>
        /// <param name="p_metodoGet">
        /// Método asociado para la lectura.
        /// </param>
        public Propiedad(string p_nombre, PropertyAttributes p_atributos, IMetodo p_metodoGet) {
            nombre = p_nombre;
            atributos = p_atributos;
            metodoGet = p_metodoGet;
        }

        /// <summary>
        /// Inserta esta propiedad dentro del tipo pasado como parámetro.
        /// </summary>
        /// <param name="p_tipo">
        /// Generador del tipo al que añadiremos esta propiedad.
        /// </param>
        public void Generar(TypeBuilder p_tipo) {
            // The getter's parameters become the property's index parameters. A getter with no
            // parameters gives an ordinary property, and one with an int parameter gives an
            // indexed property.
            Type[] parametrosDeEntrada = (
                from p_parametro in metodoGet.Parametros
                select p_parametro.Tipo
                ).ToArray();

            // The property type is the getter's return type, so the two always agree.
            PropertyBuilder propiedad = p_tipo.DefineProperty(nombre, atributos, metodoGet.Resultado, parametrosDeEntrada);
            
            // The getter is generated here, so the same IMetodo must not also be inserted into the
            // Tipo's methods, which would define it a second time.
            MethodBuilder buildMetodoGet = metodoGet.Generar(p_tipo);
            // Without this link, the getter would be a plain method and the property would have no
            // accessor.
            propiedad.SetGetMethod(buildMetodoGet);
        }
    }
}

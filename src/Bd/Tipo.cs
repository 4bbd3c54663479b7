/*
 * Collects everything needed to emit one class on a ModuleBuilder, then creates it. The
 * TypeBuilder and every field are defined as soon as they are declared. Constructors, properties
 * and methods are only stored by the Insertar overloads and are emitted when Generar runs. Generar
 * must be the last call: CreateType seals the TypeBuilder so nothing more can be added, and then
 * the optional callback receives the finished runtime Type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

namespace Dalrazo.B2B.HtmlHelpers.Bd {
    /// <summary>
    /// Contiene los campos, métodos y propiedades necesarias para generar un tipo.
    /// </summary>
    internal class Tipo {

        //           //
        // Campos.   //
        //           //

        /// <summary>
        /// Builder con las funciones de generación del código.
        /// </summary>
        public TypeBuilder builder;

        /// <summary>
        /// Módulo al que pertenece.
        /// </summary>
        private Modulo modulo;

        /// <summary>
        /// Nombre del tipo.
        /// </summary>
        private string nombre;

        /// <summary>
        /// Atributos del tipo.
        /// </summary>
        private TypeAttributes atributos;

        /// <summary>
        /// Tipo del que deriva.
        /// </summary>
        private Type padre;

        /// <summary>
        /// Interfaces que implementa.
        /// </summary>
        private Type[] interfaces;

        /// <summary>
        /// Campos que implementa.
        /// </summary>
        private List<Campo> campos;

        /// <summary>
        /// Constructores de este tipo.
        /// </summary>
        private List<Constructor> constructores;

        /// <summary>
        /// Propiedades de este tipo.
        /// </summary>
        private List<Propiedad> propiedades;

        /// <summary>
        /// Métodos de este tipo.
        /// </summary>
        private List<IMetodo> metodos;

        /// <summary>
        /// Devolución de llamada (para tipos def)
        /// </summary>
        private Action<Type> callback;


        //             //
        // Interface.  //
        //             //

        /// <summary>
        /// Crea un tipo a partir de la información necesaria.
        /// </summary>
        /// <param name="p_modulo">
        /// Módulo al que pertenece el tipo.
        /// </param>
        /// <param name="p_nombre">
        /// Nombre del tipo.
        /// </param>
        /// <param name="p_atributos">
        /// Atributos del tipo.
        /// </param>
        /// <param name="p_padre">
        /// Tipo del que deriva (o null para object).
        /// </param>
        /// <param name="p_interfaces">
        /// Interfaces que implementa (o null para no ninguna).
        /// </param>
        public Tipo(Modulo p_modulo, string p_nombre, TypeAttributes p_atributos, Type p_padre, Type[] p_interfaces, Action<Type> p_callback) {
            // A null parent makes the type derive from object, and null interfaces means it
            // implements none; DefineType accepts both.
            builder = p_modulo.builder.DefineType(p_nombre, p_atributos, p_padre, p_interfaces);
            modulo = p_modulo;
            nombre = p_nombre;
            atributos = p_atributos;
            padre = p_padre;
            interfaces = p_interfaces;
            // Generar reads back only the constructor, property and method lists, because each
            // field already exists on the builder when it is created.
            campos = new List<Campo>();
            constructores = new List<Constructor>();
            propiedades = new List<Propiedad>();
            metodos = new List<IMetodo>();
            callback = p_callback;
        }

        /// <summary>
        /// Crea un campo dentro de este tipo y devuelve una referencia a él.
        /// </summary>
        /// <param name="p_nombre">
        /// Nombre del campo.
        /// </param>
        /// <param name="p_tipoCampo">
        /// Tipo de dato del campo.
        /// </param>
        /// <param name="p_atributos">
        /// Atributos del campo.
        /// </param>
        /// <returns>Referencia al campo.</returns>
        public Campo DefinirCampo(string p_nombre, Type p_tipoCampo, FieldAttributes p_atributos) {
            // The Campo constructor calls DefineField straight away, so bodies generated later in
            // Generar can refer to the field.
            Campo campo = new Campo(this, p_nombre, p_tipoCampo, p_atributos);
            campos.Add(campo);
            return campo;
        }

        /// <summary>
        /// Genera el tipo.
        /// </summary>
        public void Generar() {
            // Constructors come first, then properties, which also generate their getters, then
            // the remaining methods; every body is emitted before CreateType.
            foreach (Constructor constructor in constructores)
                constructor.Generar(builder);
            foreach (Propiedad propiedad in propiedades)
                propiedad.Generar(builder);
            foreach (IMetodo metodo in metodos)
                metodo.Generar(builder);
            
            // CreateType fails if an interface member has no implementation or a body holds
            // invalid IL. When a callback was given, the created Type is passed to it.
            if (callback == null)
                builder.CreateType(); else callback(builder.CreateType());
        }

        /// <summary>
        /// Inserta un constructor.
        /// </summary>
        /// <param name="p_constructor"></param>
        public void Insertar(Constructor p_constructor) {
            // The constructor is only stored; nothing is emitted until Generar.
            constructores.Add(p_constructor);
        }

        /// <summary>
        /// Inserta una propiedad.
        /// </summary>
        /// <param name="p_propiedad"></param>
        public void Insertar(Propiedad p_propiedad) {
            propiedades.Add(p_propiedad);
        }

        /// <summary>
        /// Inserta un conjunto de propiedades.
        /// </summary>
        /// <param name="p_propiedades"></param>
        public void Insertar(IEnumerable<Propiedad> p_propiedades) {
            // The properties are added in enumeration order, which is also the order in which they
            // are generated.
            propiedades.AddRange(p_propiedades);
        }
        
        /// <summary>
        /// Inserta un método.
        /// </summary>
        /// <param name="p_metodo"></param>
        public void Insertar(IMetodo p_metodo) {
            // A method that already serves as a property getter should not be inserted here as
            // well.
            metodos.Add(p_metodo);
        }
    }
}

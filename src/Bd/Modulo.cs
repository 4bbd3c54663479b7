/*
 * Wraps one ModuleBuilder of an Ensamblado, together with the types defined in it. DefinirTipo
 * creates each Tipo at once, so its TypeBuilder exists immediately. Generar later finishes every
 * type in the order it was defined.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace Dalrazo.B2B.HtmlHelpers.Bd
{
    /// <summary>
    /// Almacena todos los tipos que forman parte de un módulo.
    /// </summary>
    internal class Modulo {

        //           //
        // Campos.   //
        //           //

        /// <summary>
        /// Builder con las funciones de generación del código.
        /// </summary>
        public ModuleBuilder builder;

        /// <summary>
        /// Referencia al ensamblado.
        /// </summary>
        private Ensamblado ensamblado;

        /// <summary>
        /// Nombre del módulo.
        /// </summary>
        private string nombre;

        /// <summary>
        /// Tipos incluidos en el módulo.
        /// </summary>
        private List<Tipo> tipos;


        //             //
        // Interfaz.   //
        //             //

        /// <summary>
        /// Crea un nuevo módulo a partir de un ensamblado y un nombre.
        /// </summary>
        /// <param name="p_ensamblado">
        /// Ensamblado al que pertenece.
        /// </param>
        /// <param name="p_nombreFichero">
        /// Nombre del fichero al que pertenece este módulo.
        /// </param>
        /// <param name="p_nombre">
        /// Nombre por el que se conocerá este módulo.
        /// </param>
        public Modulo(Ensamblado p_ensamblado, string p_nombreFichero, string p_nombre) {
            // With no file name, the module is transient and lives only in memory. With a file
            // name, it can be saved to that file and emits symbol information (the true argument),
            // which needs an assembly access mode that allows saving.
            if (String.IsNullOrEmpty(p_nombreFichero))
                builder = p_ensamblado.builder.DefineDynamicModule(p_nombre);
            else
                builder = p_ensamblado.builder.DefineDynamicModule(p_nombre, p_nombreFichero, true);

            ensamblado = p_ensamblado;
            nombre = p_nombre;
            tipos = new List<Tipo>();
        }

        /// <summary>
        /// Define un nuevo tipo dentro de este módulo.
        /// </summary>
        /// <param name="p_nombre">
        /// Nombre del tipo.
        /// </param>
        /// <param name="p_atributos">
        /// Atributos que forman el tipo.
        /// </param>
        /// <param name="p_padre">
        /// Tipo padre o null para que se indique <see cref="object"/>.
        /// </param>
        /// <param name="p_interfaces">
        /// Interfaces que implementa o null para no ninguna.
        /// </param>
        /// <returns>Devuelve una referencia al tipo definido.</returns>
        public Tipo DefinirTipo(string p_nombre, TypeAttributes p_atributos, Type p_padre, Type[] p_interfaces, Action<System.Type> p_callback) {
            // p_callback is handed to the Tipo and later receives the finished runtime Type; it
            // may be null.
            Tipo tipo = new Tipo(this, p_nombre, p_atributos, p_padre, p_interfaces, p_callback);
            tipos.Add(tipo);
            return tipo;
        }

        /// <summary>
        /// Genera el módulo.
        /// </summary>
        public void Generar() {
            // Count is read again on each pass, so a type added during generation, for example by
            // a callback that calls DefinirTipo, is also generated in this same loop. A foreach
            // would throw when the list changed.
            for(int i = 0; i < tipos.Count(); i++) {
                Tipo tipo = tipos[i];
                tipo.Generar();
            }
        }
    }
}

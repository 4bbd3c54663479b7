/*
 * Owns one dynamic assembly in the current application domain, together with the modules defined
 * in it. Callers create it, add modules with DefinirModulo and fill those modules with types. They
 * then call Generar, which generates every module in the order it was added.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;

namespace Dalrazo.B2B.HtmlHelpers.Bd
{
    /// <summary>
    /// Contiene las herramientas necesarias para generar un ensamblado dinámico.
    /// </summary>
    internal class Ensamblado {

        //           //
        // Campos.   //
        //           //

        /// <summary>
        /// Generador del ensamblado.
        /// </summary>
        public AssemblyBuilder builder;

        /// <summary>
        /// Nombre del ensamblado.
        /// </summary>
        private string nombre;

        /// <summary>
        /// Nombre del fichero con el que se generará el ensamblado. O nulo para no generar fichero.
        /// </summary>
        private string nombreFichero;

        /// <summary>
        /// Acceso deseado para el ensamblado.
        /// </summary>
        private AssemblyBuilderAccess acceso;

        /// <summary>
        /// Módulos que contiene el ensamblado.
        /// </summary>
        private List<Modulo> modulos;


        //             //
        // Interfaces. //
        //             //

        /// <summary>
        /// Crea un nuevo ensamblado con un determinado nombre y modo de acceso.
        /// </summary>
        /// <param name="p_nombre">
        /// Nombre que identifica el ensamblado (no debe contener espacios). No puede ser nulo o
        /// vacío.
        /// </param>
        /// <param name="p_acceso">
        /// Forma de acceso que se le dará al ensamblado.
        /// </param>
        public Ensamblado(string p_nombre, AssemblyBuilderAccess p_acceso) {
            // The assembly is defined in the application domain of the running thread.
            AppDomain domain = Thread.GetDomain();
            AssemblyName name = new AssemblyName();

            name.Name = p_nombre;
            name.Version = new Version(1, 0, 0, 0);

            // The access mode decides whether the assembly can be run, saved or both; a module
            // that has a file name needs an access mode that allows saving.
            builder = domain.DefineDynamicAssembly(name, p_acceso);
            nombre = p_nombre;
            acceso = p_acceso;

            modulos = new List<Modulo>();
        }

        /// <summary>
        /// Crea un nuevo módulo e indica que pertenece a este ensamblado.
        /// </summary>
        /// <param name="p_nombre">
        /// Nombre del módulo. No puede ser nulo o vacío.
        /// </param>
        /// <returns>Módulo recién creado.</returns>
        public Modulo DefinirModulo(string p_nombre) {
            // Each module receives the stored file name. Modulo defines an in-memory module when
            // that name is null or empty, and a file-backed one otherwise.
            Modulo modulo = new Modulo(this, nombreFichero, p_nombre);
            modulos.Add(modulo);
            return modulo;
        }

        /// <summary>
        /// Genera el ensamblado.
        /// </summary>
        public void Generar() {
            // Modules are generated in the order DefinirModulo was called, and each one creates
            // all of its types.
            foreach (Modulo modulo in modulos)
                modulo.Generar();
        }
    }
}

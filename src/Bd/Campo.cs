/*
 * Wraps one field of a dynamic type. The field is defined on the owner's TypeBuilder in the
 * constructor, and the FieldBuilder, name and type are kept for code that is generated later.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace Dalrazo.B2B.HtmlHelpers.Bd
{
    /// <summary>
    /// Representa un campo en ejecución.
    /// </summary>
    internal class Campo {
        //           //
        // Campos.   //
        //           //

        /// <summary>
        /// Generador de código del campo.
        /// </summary>
        public FieldBuilder builder;

        /// <summary>
        /// Tipo al que pertenece el campo.
        /// </summary>
        private Tipo tipo;

        /// <summary>
        /// Nombre del campo.
        /// </summary>
        public string Nombre { get; private set; }

        /// <summary>
        /// Tipo del campo.
        /// </summary>
        private Type tipoCampo;

        /// <summary>
        /// Tipo del campo.
        /// </summary>
        public Type Tipo { get { return tipoCampo; } }

        /// <summary>
        /// Atributos del campo.
        /// </summary>
        private FieldAttributes atributos;

        //             //
        // Interface.  //
        //             //

        /// <summary>
        /// Crea un campo perteneciente a un tipo.
        /// </summary>
        /// <param name="p_tipo">
        /// Tipo al que pertenece el campo.
        /// </param>
        /// <param name="p_nombre">
        /// Nombre del campo.
        /// </param>
        /// <param name="p_tipoCampo">
        /// Tipo del campo (si es que existe).
        /// </param>
        /// <param name="p_atributos">
        /// Atributos del campo.
        /// </param>
        public Campo(Tipo p_tipo, string p_nombre, Type p_tipoCampo, FieldAttributes p_atributos) {
            // DefineField runs at once, before any method body of the type is emitted, so
            // statements can load or store this field through the FieldBuilder. The owner's
            // TypeBuilder must not yet have been created.
            builder = p_tipo.builder.DefineField(p_nombre, p_tipoCampo, p_atributos);
            tipo = p_tipo;
            // The name and type are kept apart from the builder so that callers can read them
            // without going through the FieldBuilder.
            Nombre = p_nombre;
            tipoCampo = p_tipoCampo;
            atributos = p_atributos;
        }
    }
}

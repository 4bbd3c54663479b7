/*
 * Reads or assigns a property by emitting a call to its getter or setter. Both go through one
 * helper that pushes the owning object, then the new value if there is one, then calls the
 * accessor.
 */
using System.Reflection;
using System.Reflection.Emit;

namespace Dalrazo.B2B.HtmlHelpers.Bd.Expresiones
{
    /// <summary>
    /// Propiedad, estática o de un objeto, que se lee y escribe mediante sus métodos de acceso.
    /// </summary>
    internal class ValorPropiedad : IExpresion, IAsignable
    {
        /// <summary>
        /// Null for a static property, and then no target object is pushed.
        /// </summary>
        private IExpresion enlace;
        private PropertyInfo propiedad;

        public System.Type Tipo
        {
            get { return propiedad.PropertyType; }
        }

        public ValorPropiedad(IExpresion p_enlace, PropertyInfo p_propiedad)
        {
            if (p_propiedad == null)
                throw new System.ArgumentNullException("p_propiedad");

            this.enlace = p_enlace;
            this.propiedad = p_propiedad;
        }

        public void Obtener(ILGenerator p_codigo)
        {
            Llamar(p_codigo, propiedad.GetGetMethod(), null);
        }

        public void Establecer(IExpresion p_valor, ILGenerator p_codigo)
        {
            Llamar(p_codigo, propiedad.GetSetMethod(), p_valor);
        }

        private void Llamar(ILGenerator p_codigo, MethodInfo p_metodo, IExpresion p_valor)
        {
            if (enlace != null)
                enlace.Obtener(p_codigo);

            if (p_valor != null)
                p_valor.Obtener(p_codigo);

            // Virtual accessors use callvirt so that overrides are dispatched; the others use
            // call.
            p_codigo.Emit(p_metodo.IsVirtual ? OpCodes.Callvirt : OpCodes.Call, p_metodo);
        }
    }
}

/*
 * Reads, writes or takes the address of a Campo's field on a target that can supply an address.
 * Obtener and Establecer load the target, then use Ldfld or Stfld. ObtenerDireccion yields the
 * field's own address, so fields nested inside structs can be reached.
 */
using System;
using System.Reflection.Emit;

namespace Dalrazo.B2B.HtmlHelpers.Bd.Expresiones
{
    internal class ValorCampo : IExpresion, IAsignable, IDireccionable
    {
        private IDireccionable enlace;
        private Campo campo;

        public System.Type Tipo
        {
            get;
            private set;
        }

        public ValorCampo(IDireccionable p_enlace, Campo p_campo, System.Type p_tipo)
        {
            this.enlace = p_enlace;
            this.campo = p_campo;
            this.Tipo = p_tipo;
        }

        public void Obtener(ILGenerator p_codigo)
        {
            enlace.ObtenerDireccion(p_codigo);
            p_codigo.Emit(OpCodes.Ldfld, campo.builder);
        }

        public void Establecer(IExpresion p_valor, ILGenerator p_codigo)
        {
            enlace.ObtenerDireccion(p_codigo);
            // The value must be pushed after the target, because Stfld takes the value from the
            // top of the stack and the object or address from below it.
            p_valor.Obtener(p_codigo);
            p_codigo.Emit(OpCodes.Stfld, campo.builder);
        }

        public void ObtenerDireccion(ILGenerator p_codigo)
        {
            // For a struct target the struct's address is loaded so Ldflda points into the stored
            // value rather than a copy; for a class the reference itself is loaded.
            if (enlace.Tipo.IsValueType)
                enlace.ObtenerDireccion(p_codigo);
            else
                enlace.Obtener(p_codigo);
            p_codigo.Emit(OpCodes.Ldflda, campo.builder);
        }
    }
}

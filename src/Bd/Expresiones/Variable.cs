/*
 * Local variable whose slot is declared lazily, in whichever ILGenerator first reads it, writes it
 * or takes its address. It is declared again when a different generator uses it later.
 */
using System.Reflection.Emit;

namespace Dalrazo.B2B.HtmlHelpers.Bd.Expresiones
{
    /// <summary>
    /// Variable local de un método, declarada en el generador que la usa por primera vez.
    /// </summary>
    internal class Variable : IDireccionable, IAsignable
    {
        private ILGenerator codigo;
        private LocalBuilder builder;

        public System.Type Tipo
        {
            get;
            private set;
        }

        public Variable(System.Type p_tipo)
        {
            this.Tipo = p_tipo;
        }

        public void Obtener(ILGenerator p_codigo)
        {
            p_codigo.Emit(OpCodes.Ldloc, Declarar(p_codigo));
        }

        public void ObtenerDireccion(ILGenerator p_codigo)
        {
            p_codigo.Emit(OpCodes.Ldloca, Declarar(p_codigo));
        }

        public void Establecer(IExpresion p_valor, ILGenerator p_codigo)
        {
            LocalBuilder v_local = Declarar(p_codigo);

            p_valor.Obtener(p_codigo);
            p_codigo.Emit(OpCodes.Stloc, v_local);
        }

        private LocalBuilder Declarar(ILGenerator p_codigo)
        {
            // A LocalBuilder belongs to the method it was declared in, so a new one is made when
            // none exists yet or the generator has changed. Repeated use within one generator
            // reuses the same slot.
            if (builder == null || codigo != p_codigo)
            {
                codigo = p_codigo;
                builder = p_codigo.DeclareLocal(this.Tipo);
            }

            return builder;
        }
    }
}

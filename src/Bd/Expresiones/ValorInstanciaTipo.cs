/*
 * Creates an instance of an existing type: it pushes the arguments, then finds the public
 * constructor whose parameter types match the arguments' Tipo values, and emits Newobj on it.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace Dalrazo.B2B.HtmlHelpers.Bd.Expresiones
{
    internal class ValorInstanciaTipo : IExpresion
    {
        private IExpresion[] parametros;

        public System.Type Tipo
        {
            get;
            private set;
        }

        public ValorInstanciaTipo(IExpresion[] p_parametros, System.Type p_tipo)
        {
            this.parametros = p_parametros;
            this.Tipo = p_tipo;
        }

        public void Obtener(ILGenerator p_codigo)
        {
            // A null parametros pushes nothing and selects the parameterless constructor.
            if (parametros != null)
                foreach (var parametro in parametros)
                    parametro.Obtener(p_codigo);

            System.Type[] tipos;

            if (parametros == null)
                tipos = System.Type.EmptyTypes;
            else
                tipos = parametros.Select(p_valor => p_valor.Tipo).ToArray();

            // The constructor is looked up during emission, every time Obtener runs, not when the
            // node is built.
            ConstructorInfo constructor = this.Tipo.GetConstructor(tipos);

            p_codigo.Emit(OpCodes.Newobj, constructor);
        }
    }
}

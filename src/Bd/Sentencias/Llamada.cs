/*
 * Emits a method call as a statement: the method is looked up on the given type by name and
 * argument types, the call is emitted through ValorLlamada, and any return value is discarded.
 */
using Dalrazo.B2B.HtmlHelpers.Bd.Expresiones;
using System;
using System.Linq;
using System.Reflection.Emit;

namespace Dalrazo.B2B.HtmlHelpers.Bd.Sentencias
{
    internal class Llamada : ISentencia
    {
        private IExpresion receptor;
        private String nombre;
        private Type tipo;
        private IExpresion[] parametros;

        public Llamada(
            IExpresion p_receptor, String p_nombre, Type p_tipo, IExpresion[] p_parametros)
        {
            receptor = p_receptor;
            nombre = p_nombre;
            tipo = p_tipo;
            parametros = p_parametros;
        }

        public void Generar(ILGenerator p_codigo)
        {
            Type[] l_tipos_parametros;
            if (parametros == null) l_tipos_parametros = Type.EmptyTypes;
            else l_tipos_parametros = parametros.Select(p_valor => p_valor.Tipo).ToArray();

            // Exact types pick the overload: int and string arguments select M(int, string), while
            // null parameters select only a parameterless overload.
            var l_metodo = tipo.GetMethod(nombre, l_tipos_parametros);
            var l_llamada = new ValorLlamada(receptor, parametros, l_metodo);

            l_llamada.Obtener(p_codigo);

            if (l_metodo.ReturnType != typeof(void)) p_codigo.Emit(OpCodes.Pop);
        }
    }
}

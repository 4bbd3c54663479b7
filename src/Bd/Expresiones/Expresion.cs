/*
 * Gathers the factory and extension methods that build expression nodes, so callers can compose
 * trees such as a call on a property of a parameter and then emit the whole tree through Obtener.
 * Most helpers only wrap the matching node's constructor. Llamada and Propiedad look up the
 * reflected member when the node is built, not when IL is emitted. For Llamada, an unmatched name
 * or signature gives a null method, which the ValorLlamada constructor rejects.
 */
using Dalrazo.B2B.HtmlHelpers.Bd.Expresiones;
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Dalrazo.B2B.HtmlHelpers.Bd.Expresiones
{
    internal static class Expresion
    {
        public static Array<T> Array<T>(params IExpresion[] p_valores)
        {
            return new Dalrazo.B2B.HtmlHelpers.Bd.Expresiones.Array<T>(p_valores);
        }

        /// <summary>
        /// Value types are wrapped in a boxing node so the result can stand where an object is
        /// expected; reference types are returned unchanged, with no extra node.
        /// </summary>
        public static IExpresion ComoReferencia(this IExpresion p_enlace)
        {
            System.Type tipo = p_enlace.Tipo;

            if (tipo.IsValueType)
                return new ValorBoxing(p_enlace);

            return p_enlace;
        }

        public static ValorCampo Campo(this IDireccionable p_enlace, Campo p_campo)
        {
            return new ValorCampo(p_enlace, p_campo, p_campo.Tipo);
        }

        public static ConstanteEntera Entero(int p_valor)
        {
            return new ConstanteEntera(p_valor);
        }

        public static IExpresion ComoValorNet(this IExpresion p_valorBd, IDescriptorTipo p_descriptor)
        {
            return p_descriptor.ComoValorNet(p_valorBd);
        }

        public static ValorIgual Igual(IExpresion p_primero, IExpresion p_segundo)
        {
            return new ValorIgual(p_primero, p_segundo);
        }

        /// <summary>
        /// No compares the value with integer 0 through Ceq, so it yields 1 for 0 and 0 for any
        /// other integer, acting as a logical not over 0/1 values.
        /// </summary>
        public static ValorIgual No(IExpresion p_valor)
        {
            return new ValorIgual(p_valor, Expresion.Entero(0));
        }

        public static ValorInstanciaConstructor Instancia(Constructor p_constructor, params IExpresion[] p_parametros)
        {
            return new ValorInstanciaConstructor(p_parametros, p_constructor);
        }

        public static ValorInstanciaTipo Instancia(System.Type p_tipo, params IExpresion[] p_parametros)
        {
            return new ValorInstanciaTipo(p_parametros, p_tipo);
        }

        public static ValorLlamada Llamada(string p_nombre, System.Type p_tipo, params IExpresion[] p_parametros)
        {
            // The static overload passes a null target, which ValorLlamada treats as a call with
            // no instance loaded.
            return Llamada(null, p_nombre, p_tipo, p_parametros);
        }

        public static ValorLlamada Llamada(this IExpresion p_enlace, string p_nombre, System.Type p_tipo, params IExpresion[] p_parametros)
        {
            if (p_tipo == null)
                throw new System.ArgumentNullException("p_tipo");

            System.Type[] tipos;

            // A null argument array is looked up as a method with no parameters.
            if (p_parametros == null)
                tipos = System.Type.EmptyTypes;
            else
                tipos = p_parametros.Select(p_valor => p_valor.Tipo).ToArray();

            // The lookup matches on each argument expression's Tipo; if nothing matches, GetMethod
            // returns null and the ValorLlamada constructor throws ArgumentNullException.
            MethodInfo metodo = p_tipo.GetMethod(p_nombre, tipos);

            return new ValorLlamada(p_enlace, p_parametros, metodo);
        }

        /// <summary>
        /// Each access creates a new Nulo node.
        /// </summary>
        public static Nulo Nulo
        {
            get { return new Nulo(); }
        }

        public static Parametro Parametro(ParameterInfo p_info)
        {
            return Parametro(p_info, p_info.Position);
        }

        /// <summary>
        /// p_nuevaPosicion replaces the reflected position, while the name, attributes and type
        /// still come from p_info.
        /// </summary>
        public static Parametro Parametro(ParameterInfo p_info, int p_nuevaPosicion)
        {
            System.Type elemento = null;

            // For ref and out parameters the reflected type is a by-ref type such as Int32&, so
            // its element type is taken to record the plain type.
            if (p_info.ParameterType.IsByRef)
                elemento = p_info.ParameterType.GetElementType();
            else
                elemento = p_info.ParameterType;

            // [Out] is checked first: an out int is Salida even though it is also by-ref, a ref
            // int is Referencia, and a plain parameter is Entrada.
            var parametro = new Parametro(
                p_nuevaPosicion, p_info.Name, elemento,
                p_info.IsDefined(typeof(OutAttribute), false) ? Direccion.Salida : p_info.ParameterType.IsByRef ? Direccion.Referencia : Direccion.Entrada,
                new FachadaICustomAttributeProvider(p_info)
            );

            return parametro;
        }

        public static Parametro Parametro(int p_posicion, string p_nombre, System.Type p_tipo, Direccion p_direccion, IDecorable p_atributos)
        {
            return new Parametro(p_posicion, p_nombre, p_tipo, p_direccion, p_atributos);
        }

        /// <summary>
        /// A null target is passed here, for reading a property with no instance loaded.
        /// </summary>
        public static ValorPropiedad Propiedad(string p_nombre, System.Type p_tipo)
        {
            PropertyInfo propiedad = p_tipo.GetProperty(p_nombre);

            return new ValorPropiedad(null, propiedad);
        }

        public static ValorPropiedad Propiedad(this IExpresion p_enlace, string p_nombre, System.Type p_tipo)
        {
            PropertyInfo propiedad = p_tipo.GetProperty(p_nombre);

            return new ValorPropiedad(p_enlace, propiedad);
        }

        public static ConstanteTexto Texto(string p_valor)
        {
            return new ConstanteTexto(p_valor);
        }

        public static This This(System.Type p_tipo)
        {
            return new This(p_tipo);
        }
    }
}

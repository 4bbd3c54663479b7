/*
 * Argument of the generated method, reached by its index. Input arguments are loaded, addressed
 * and stored directly. Output and by-reference arguments hold a reference, so their value is read
 * and written through that reference.
 */
using System.Reflection.Emit;

namespace Dalrazo.B2B.HtmlHelpers.Bd.Expresiones
{
    /// <summary>
    /// Argumento de un método por su posición. Los de salida y por referencia se leen y escriben
    /// a través de la referencia recibida.
    /// </summary>
    internal class Parametro : IParametro, IDecorable
    {
        private short posicion;
        private IDecorable atributos;

        public string Nombre
        {
            get;
            private set;
        }

        public System.Type Tipo
        {
            get;
            private set;
        }

        public Direccion Direccion
        {
            get;
            private set;
        }

        public bool DeEntrada
        {
            get { return Direccion == Direccion.Entrada; }
        }

        public bool DeSalida
        {
            get { return Direccion == Direccion.Salida; }
        }

        public bool DeEntradaSalida
        {
            get { return Direccion == Direccion.Referencia; }
        }

        public Parametro(int p_posicion, string p_nombre, System.Type p_tipo, Direccion p_direccion, IDecorable p_atributos)
        {
            // Kept as a short so each Emit below passes the 16-bit operand that ldarg, ldarga and
            // starg take.
            this.posicion = (short)p_posicion;
            this.Nombre = p_nombre;
            this.Tipo = p_tipo;
            this.Direccion = p_direccion;
            this.atributos = p_atributos;
        }

        public T ObtenerAtributo<T>()
        {
            // With no attribute source, default(T) is returned, which is null for attribute
            // classes.
            return atributos == null ? default(T) : atributos.ObtenerAtributo<T>();
        }

        public void Obtener(ILGenerator p_codigo)
        {
            p_codigo.Emit(OpCodes.Ldarg, posicion);

            // For output and by-reference arguments ldarg loads a reference, so ldobj reads the
            // value of type Tipo through it.
            if (!DeEntrada)
                p_codigo.Emit(OpCodes.Ldobj, Tipo);
        }

        public void ObtenerDireccion(ILGenerator p_codigo)
        {
            // An input argument needs ldarga to get its address, while the others already hold one
            // that ldarg loads.
            p_codigo.Emit(DeEntrada ? OpCodes.Ldarga : OpCodes.Ldarg, posicion);
        }

        public void Establecer(IExpresion p_valor, ILGenerator p_codigo)
        {
            if (DeEntrada)
            {
                p_valor.Obtener(p_codigo);
                p_codigo.Emit(OpCodes.Starg, posicion);
            }
            else
            {
                // stobj expects the destination reference below the value, so the reference is
                // loaded first.
                p_codigo.Emit(OpCodes.Ldarg, posicion);
                p_valor.Obtener(p_codigo);
                p_codigo.Emit(OpCodes.Stobj, Tipo);
            }
        }
    }
}

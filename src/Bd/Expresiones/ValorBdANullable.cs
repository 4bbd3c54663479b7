/*
 * Turns a database value into T? in IL: DBNull.Value becomes a T? without a value, and anything
 * else goes through the given conversion method and is wrapped in a new T?.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace Dalrazo.B2B.HtmlHelpers.Bd.Expresiones
{
    internal class ValorBdANullable<T> : IExpresion where T : struct
    {
        private IExpresion valor;
        private MethodInfo metodoConversion;

        public Type Tipo
        {
            get { return typeof(T?); }
        }

        public ValorBdANullable(IExpresion p_valor, MethodInfo p_metodoConversion)
        {
            this.valor = p_valor;
            this.metodoConversion = p_metodoConversion;
        }

        public void Obtener(ILGenerator p_codigo)
        {
            // The source expression is emitted here for the DBNull test and again below for the
            // conversion, so it is evaluated twice.
            valor.Obtener(p_codigo);

            Label etiquetaConValor = p_codigo.DefineLabel();
            Label etiquetaFin = p_codigo.DefineLabel();

            p_codigo.Emit(OpCodes.Ldsfld, typeof(DBNull).GetField("Value"));
            // Ceq compares references, and DBNull.Value is a single shared instance, so equality
            // means the value is database null.
            p_codigo.Emit(OpCodes.Ceq);
            p_codigo.Emit(OpCodes.Brfalse, etiquetaConValor);

            LocalBuilder variable = p_codigo.DeclareLocal(typeof(T?));

            // Initobj on the local's address gives the default T?, whose HasValue is false.
            p_codigo.Emit(OpCodes.Ldloca, variable);
            p_codigo.Emit(OpCodes.Initobj, typeof(T?));
            p_codigo.Emit(OpCodes.Ldloc, variable);

            p_codigo.Emit(OpCodes.Br, etiquetaFin);

            p_codigo.MarkLabel(etiquetaConValor);

            valor.Obtener(p_codigo);
            // The conversion takes the source value and must return a T, such as
            // Convert.ToUInt32(object), because its result is passed to the T? constructor.
            p_codigo.Emit(OpCodes.Call, metodoConversion);

            p_codigo.Emit(OpCodes.Newobj, typeof(T?).GetConstructor(new[] { typeof(T) }));

            p_codigo.MarkLabel(etiquetaFin);
        }
    }
}

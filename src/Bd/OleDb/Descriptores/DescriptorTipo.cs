/*
 * Describes, for each primitive .NET type, how generated data-access code moves values between
 * .NET members and database parameters. Each descriptor supplies the mapped type, a format string
 * for writing a value as SQL literal text, a statement that sets a parameter's DbType (and Size
 * for strings), and expressions that convert a read value into .NET and prepare a .NET value for
 * the database. Non-nullable descriptors convert with System.Convert calls and hand outgoing
 * values to ValorBoxing. Nullable descriptors pass both directions to DescriptorNulable<T>, giving
 * it the matching Convert overload that takes object. Tipo returns the underlying type in both
 * variants, so it alone does not tell a nullable descriptor from its plain twin.
 */
namespace Dalrazo.B2B.HtmlHelpers.Bd.OleDb.Descriptores
{
    using System;
    using System.Data;
    using Dalrazo.B2B.HtmlHelpers.Bd.Expresiones;
    using Dalrazo.B2B.HtmlHelpers.Bd.Sentencias;

    /// <summary>Tipo básico de estar en BD.</summary>
    internal class DescriptorBoolean : IDescriptorTipo
    {
        /// <summary>
        /// The .NET type this descriptor handles; DescriptorBooleanNulable returns the same
        /// typeof(bool).
        /// </summary>
        public Type Tipo { get { return typeof(bool); } }

        public string FormatoLiteral
        {
            get
            {
                // Composite format with one placeholder, so a literal is the value's own .NET
                // text; formatting true through it gives True.
                return "{0}";
            }
        }

        public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
        {
            // Returns a statement to be generated, not executed now: it assigns DbType, resolved
            // on IDataParameter, with DbType.Boolean passed as its integer value through
            // Expresion.Entero.
            return Sentencia.Asignacion(Expresion.Propiedad(p_parametroBd, "DbType", typeof(IDataParameter)), Expresion.Entero((int)DbType.Boolean));
        }

        public IExpresion ComoValorNet(IExpresion p_valorBd)
        {
            // Builds a call to Convert.ToBoolean, resolved by name, over the read value; a DBNull
            // passed to that overload throws InvalidCastException, so null columns need the
            // nullable descriptor.
            return Expresion.Llamada("ToBoolean", typeof(System.Convert), p_valorBd);
        }

        public IExpresion ComoValorBd(IDireccionable p_valor)
        {
            // Outgoing values are handed to ValorBoxing, as in every non-nullable value-type
            // descriptor here; strings use ValorStringABd instead.
            return new ValorBoxing(p_valor);
        }
    }

    /// <summary>Tipo básico de estar en BD.</summary>
    internal class DescriptorBooleanNulable : IDescriptorTipo
    {
        public Type Tipo { get { return typeof(bool); } }

        public string FormatoLiteral
        {
            get
            {
                return "{0}";
            }
        }

        public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
        {
            // Parameter setup is identical to the non-nullable bool; only the two conversion
            // directions differ.
            return Sentencia.Asignacion(Expresion.Propiedad(p_parametroBd, "DbType", typeof(IDataParameter)), Expresion.Entero((int)DbType.Boolean));
        }

        public IExpresion ComoValorNet(IExpresion p_valorBd)
        {
            // The overload is picked by an explicit object signature because GetMethod with the
            // name alone would throw AmbiguousMatchException among the many ToBoolean overloads;
            // DescriptorNulable<bool> decides what a database null becomes.
            return DescriptorNulable<bool>.Convertir(p_valorBd, typeof(System.Convert).GetMethod("ToBoolean", new[] { typeof(object) }));
        }

        public IExpresion ComoValorBd(IDireccionable p_valor)
        {
            // The outgoing side is also left to DescriptorNulable, keyed by the same type argument
            // as Convertir above.
            return DescriptorNulable<bool>.ConvertirBd(p_valor);
        }
    }

    /// <summary>Tipo básico de estar en BD.</summary>
    internal class DescriptorDateTime : IDescriptorTipo
    {
        public Type Tipo { get { return typeof(DateTime); } }

        public string FormatoLiteral
        {
            get
            {
                // The .NET format dd/MM/yyyy HH:mm:ss and the Oracle to_date mask match field for
                // field, both using a 24-hour clock, so an hour of 14 is written and read back as
                // 14; fractional seconds are not written, and changing one side without the other
                // breaks parsing.
                return "to_date('{0:dd/MM/yyyy HH:mm:ss}', 'dd/mm/yyyy hh24:mi:ss')";
            }
        }

        public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
        {
            // Sets DbType.DateTime; the literal format above plays no part in parameter binding.
            return Sentencia.Asignacion(Expresion.Propiedad(p_parametroBd, "DbType", typeof(IDataParameter)), Expresion.Entero((int)DbType.DateTime));
        }

        public IExpresion ComoValorNet(IExpresion p_valorBd)
        {
            // Builds a Convert.ToDateTime call over the read value, which expects a non-null
            // column.
            return Expresion.Llamada("ToDateTime", typeof(System.Convert), p_valorBd);
        }

        public IExpresion ComoValorBd(IDireccionable p_valor)
        {
            return new ValorBoxing(p_valor);
        }
    }

    /// <summary>Tipo básico de estar en BD.</summary>
    internal class DescriptorDateTimeNulable : IDescriptorTipo
    {
        public Type Tipo { get { return typeof(DateTime); } }

        public string FormatoLiteral
        {
            get
            {
                // Same literal text as DescriptorDateTime, so both variants render identical SQL
                // for a present value.
                return "to_date('{0:dd/MM/yyyy HH:mm:ss}', 'dd/mm/yyyy hh24:mi:ss')";
            }
        }

        public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
        {
            return Sentencia.Asignacion(Expresion.Propiedad(p_parametroBd, "DbType", typeof(IDataParameter)), Expresion.Entero((int)DbType.DateTime));
        }

        public IExpresion ComoValorNet(IExpresion p_valorBd)
        {
            // Convert.ToDateTime(object) is selected by signature and handed to
            // DescriptorNulable<DateTime>, which wraps it for the null case.
            return DescriptorNulable<DateTime>.Convertir(p_valorBd, typeof(System.Convert).GetMethod("ToDateTime", new[] { typeof(object) }));
        }

        public IExpresion ComoValorBd(IDireccionable p_valor)
        {
            // Nullable DateTime values take the DescriptorNulable path outward instead of
            // ValorBoxing.
            return DescriptorNulable<DateTime>.ConvertirBd(p_valor);
        }
    }

    /// <summary>Tipo básico de estar en BD.</summary>
    internal class DescriptorDecimal : IDescriptorTipo
    {
        public Type Tipo { get { return typeof(decimal); } }

        public IExpresion ComoValorNet(IExpresion p_valorBd)
        {
            // Convert.ToDecimal on the read value; numeric descriptors keep this same order of
            // members, unlike bool and DateTime.
            return Expresion.Llamada("ToDecimal", typeof(System.Convert), p_valorBd);
        }

        public IExpresion ComoValorBd(IDireccionable p_valor)
        {
            return new ValorBoxing(p_valor);
        }

        public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
        {
            // Numeric descriptors delegate parameter setup to DescriptorTipoNumerico, passing the
            // decorable member and their DbType; what it sets beyond that is decided there.
            return DescriptorTipoNumerico.InicializacionParametroBd(p_parametroBd, p_decorable, DbType.Decimal);
        }

        public string FormatoLiteral
        {
            get
            {
                return "{0}";
            }
        }
    }

    /// <summary>Tipo básico de estar en BD.</summary>
    internal class DescriptorDecimalNulable : IDescriptorTipo
    {
        public Type Tipo { get { return typeof(decimal); } }

        public IExpresion ComoValorNet(IExpresion p_valorBd)
        {
            // As with the other nullable descriptors, the Convert.ToDecimal(object) MethodInfo is
            // looked up by exact signature each time this expression is built.
            return DescriptorNulable<decimal>.Convertir(p_valorBd, typeof(System.Convert).GetMethod("ToDecimal", new[] { typeof(object) }));
        }

        public IExpresion ComoValorBd(IDireccionable p_valor)
        {
            return DescriptorNulable<decimal>.ConvertirBd(p_valor);
        }

        public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
        {
            // Shares the DbType.Decimal setup with the non-nullable decimal, so both bind the same
            // way.
            return DescriptorTipoNumerico.InicializacionParametroBd(p_parametroBd, p_decorable, DbType.Decimal);
        }

        public string FormatoLiteral
        {
            get
            {
                return "{0}";
            }
        }
    }

    /// <summary>Tipo básico de estar en BD.</summary>
    internal class DescriptorDouble : IDescriptorTipo
    {
        public Type Tipo { get { return typeof(double); } }

        public IExpresion ComoValorNet(IExpresion p_valorBd)
        {
            return Expresion.Llamada("ToDouble", typeof(System.Convert), p_valorBd);
        }

        public IExpresion ComoValorBd(IDireccionable p_valor)
        {
            return new ValorBoxing(p_valor);
        }

        public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
        {
            // DbType.Double is passed to the shared numeric setup.
            return DescriptorTipoNumerico.InicializacionParametroBd(p_parametroBd, p_decorable, DbType.Double);
        }

        public string FormatoLiteral
        {
            get
            {
                return "{0}";
            }
        }
    }

    /// <summary>Tipo básico de estar en BD.</summary>
    internal class DescriptorDoubleNulable : IDescriptorTipo
    {
        public Type Tipo { get { return typeof(double); } }

        public IExpresion ComoValorNet(IExpresion p_valorBd)
        {
            return DescriptorNulable<double>.Convertir(p_valorBd, typeof(System.Convert).GetMethod("ToDouble", new[] { typeof(object) }));
        }

        public IExpresion ComoValorBd(IDireccionable p_valor)
        {
            return DescriptorNulable<double>.ConvertirBd(p_valor);
        }

        public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
        {
            return DescriptorTipoNumerico.InicializacionParametroBd(p_parametroBd, p_decorable, DbType.Double);
        }

        public string FormatoLiteral
        {
            get
            {
                return "{0}";
            }
        }
    }

    /// <summary>Tipo básico de estar en BD.</summary>
    internal class DescriptorInt16 : IDescriptorTipo
    {
        public Type Tipo { get { return typeof(short); } }

        public IExpresion ComoValorNet(IExpresion p_valorBd)
        {
            // Convert.ToInt16 throws OverflowException when the read value lies outside -32768 to
            // 32767, for example a column holding 40000.
            return Expresion.Llamada("ToInt16", typeof(System.Convert), p_valorBd);
        }

        public IExpresion ComoValorBd(IDireccionable p_valor)
        {
            return new ValorBoxing(p_valor);
        }

        public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
        {
            // DbType.Int16 is passed to the shared numeric setup.
            return DescriptorTipoNumerico.InicializacionParametroBd(p_parametroBd, p_decorable, DbType.Int16);
        }

        public string FormatoLiteral
        {
            get
            {
                return "{0}";
            }
        }
    }

    /// <summary>Tipo básico de estar en BD.</summary>
    internal class DescriptorInt16Nulable : IDescriptorTipo
    {
        public Type Tipo { get { return typeof(short); } }

        public IExpresion ComoValorNet(IExpresion p_valorBd)
        {
            // Nullable short uses the Convert.ToInt16(object) overload, with the same range limit
            // as the non-nullable variant.
            return DescriptorNulable<short>.Convertir(p_valorBd, typeof(System.Convert).GetMethod("ToInt16", new[] { typeof(object) }));
        }

        public IExpresion ComoValorBd(IDireccionable p_valor)
        {
            return DescriptorNulable<short>.ConvertirBd(p_valor);
        }

        public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
        {
            return DescriptorTipoNumerico.InicializacionParametroBd(p_parametroBd, p_decorable, DbType.Int16);
        }

        public string FormatoLiteral
        {
            get
            {
                return "{0}";
            }
        }
    }

    /// <summary>Tipo básico de estar en BD.</summary>
    internal class DescriptorInt32 : IDescriptorTipo
    {
        public Type Tipo { get { return typeof(int); } }

        public IExpresion ComoValorNet(IExpresion p_valorBd)
        {
            // Convert.ToInt32 accepts -2147483648 to 2147483647; a larger stored number such as
            // 3000000000 raises OverflowException at run time.
            return Expresion.Llamada("ToInt32", typeof(System.Convert), p_valorBd);
        }

        public IExpresion ComoValorBd(IDireccionable p_valor)
        {
            return new ValorBoxing(p_valor);
        }

        public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
        {
            // DbType.Int32 is passed to the shared numeric setup.
            return DescriptorTipoNumerico.InicializacionParametroBd(p_parametroBd, p_decorable, DbType.Int32);
        }

        public string FormatoLiteral
        {
            get
            {
                return "{0}";
            }
        }
    }

    /// <summary>Tipo básico de estar en BD.</summary>
    internal class DescriptorInt32Nulable : IDescriptorTipo
    {
        public Type Tipo { get { return typeof(int); } }

        public IExpresion ComoValorNet(IExpresion p_valorBd)
        {
            // Convert.ToInt32(object) is selected by signature for DescriptorNulable<int>.
            return DescriptorNulable<int>.Convertir(p_valorBd, typeof(System.Convert).GetMethod("ToInt32", new[] { typeof(object) }));
        }

        public IExpresion ComoValorBd(IDireccionable p_valor)
        {
            return DescriptorNulable<int>.ConvertirBd(p_valor);
        }

        public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
        {
            return DescriptorTipoNumerico.InicializacionParametroBd(p_parametroBd, p_decorable, DbType.Int32);
        }

        public string FormatoLiteral
        {
            get
            {
                return "{0}";
            }
        }
    }

    /// <summary>Tipo básico de estar en BD.</summary>
    internal class DescriptorInt64 : IDescriptorTipo
    {
        public Type Tipo { get { return typeof(long); } }

        public IExpresion ComoValorNet(IExpresion p_valorBd)
        {
            // Convert.ToInt64 covers the full long range; narrower columns convert without loss.
            return Expresion.Llamada("ToInt64", typeof(System.Convert), p_valorBd);
        }

        public IExpresion ComoValorBd(IDireccionable p_valor)
        {
            return new ValorBoxing(p_valor);
        }

        public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
        {
            // DbType.Int64 is passed to the shared numeric setup.
            return DescriptorTipoNumerico.InicializacionParametroBd(p_parametroBd, p_decorable, DbType.Int64);
        }

        public string FormatoLiteral
        {
            get
            {
                return "{0}";
            }
        }
    }

    /// <summary>Tipo básico de estar en BD.</summary>
    internal class DescriptorInt64Nulable : IDescriptorTipo
    {
        public Type Tipo { get { return typeof(long); } }

        public IExpresion ComoValorNet(IExpresion p_valorBd)
        {
            // Convert.ToInt64(object) is selected by signature for DescriptorNulable<long>.
            return DescriptorNulable<long>.Convertir(p_valorBd, typeof(System.Convert).GetMethod("ToInt64", new[] { typeof(object) }));
        }

        public IExpresion ComoValorBd(IDireccionable p_valor)
        {
            return DescriptorNulable<long>.ConvertirBd(p_valor);
        }

        public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
        {
            return DescriptorTipoNumerico.InicializacionParametroBd(p_parametroBd, p_decorable, DbType.Int64);
        }

        public string FormatoLiteral
        {
            get
            {
                return "{0}";
            }
        }
    }

    /// <summary>Tipo básico de estar en BD.</summary>
    internal class DescriptorSingle : IDescriptorTipo
    {
        public Type Tipo { get { return typeof(float); } }

        public IExpresion ComoValorNet(IExpresion p_valorBd)
        {
            // Convert.ToSingle narrows wider floating values, so a stored double keeps only about
            // seven significant digits.
            return Expresion.Llamada("ToSingle", typeof(System.Convert), p_valorBd);
        }

        public IExpresion ComoValorBd(IDireccionable p_valor)
        {
            return new ValorBoxing(p_valor);
        }

        public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
        {
            // DbType.Single is passed to the shared numeric setup.
            return DescriptorTipoNumerico.InicializacionParametroBd(p_parametroBd, p_decorable, DbType.Single);
        }

        public string FormatoLiteral
        {
            get
            {
                return "{0}";
            }
        }
    }

    /// <summary>Tipo básico de estar en BD.</summary>
    internal class DescriptorSingleNulable : IDescriptorTipo
    {
        public Type Tipo { get { return typeof(float); } }

        public IExpresion ComoValorNet(IExpresion p_valorBd)
        {
            // Convert.ToSingle(object) is selected by signature for DescriptorNulable<float>.
            return DescriptorNulable<float>.Convertir(p_valorBd, typeof(System.Convert).GetMethod("ToSingle", new[] { typeof(object) }));
        }

        public IExpresion ComoValorBd(IDireccionable p_valor)
        {
            return DescriptorNulable<float>.ConvertirBd(p_valor);
        }

        public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
        {
            return DescriptorTipoNumerico.InicializacionParametroBd(p_parametroBd, p_decorable, DbType.Single);
        }

        public string FormatoLiteral
        {
            get
            {
                return "{0}";
            }
        }
    }

    /// <summary>Tipo básico de estar en BD.</summary>
    internal class DescriptorString : IDescriptorTipo
    {
        public Type Tipo { get { return typeof(string); } }

        public string FormatoLiteral
        {
            get
            {
                // The only format here that adds quotes: formatting abc gives 'abc', with the
                // value inserted between them as it is.
                return "'{0}'";
            }
        }

        public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
        {
            // DbType.String is assigned first so that the optional Size assignment can be chained
            // after it.
            ISentencia res = Sentencia.Asignacion(Expresion.Propiedad(p_parametroBd, "DbType", typeof(IDataParameter)), Expresion.Entero((int)DbType.String));
            // Size is set only when the decorated member carries a SizeAttribute; without one, no
            // Size assignment is generated.
            var atributoTamano = p_decorable.ObtenerAtributo<SizeAttribute>();
            if (atributoTamano != null)
            {
                // Luego appends the Size assignment after the DbType one; Size is resolved on
                // IDbDataParameter because IDataParameter has no Size property. For a length of
                // 50, Size is set to 50.
                res = res.Luego(Sentencia.Asignacion(Expresion.Propiedad(p_parametroBd, "Size", typeof(IDbDataParameter)), Expresion.Entero(atributoTamano.StringLength)));
            }

            return res;
        }

        public IExpresion ComoValorNet(IExpresion p_valorBd)
        {
            // Strings use dedicated wrappers in both directions instead of a Convert call and
            // boxing, and there is no separate nullable string descriptor.
            return new ValorBdAString(p_valorBd);
        }

        public IExpresion ComoValorBd(IDireccionable p_valor)
        {
            return new ValorStringABd(p_valor);
        }
    }

    /// <summary>Tipo básico de estar en BD.</summary>
    internal class DescriptorUInt16 : IDescriptorTipo
    {
        public Type Tipo { get { return typeof(ushort); } }

        public IExpresion ComoValorNet(IExpresion p_valorBd)
        {
            // Convert.ToUInt16 throws OverflowException for values below 0 or above 65535, so a
            // stored -1 fails.
            return Expresion.Llamada("ToUInt16", typeof(System.Convert), p_valorBd);
        }

        public IExpresion ComoValorBd(IDireccionable p_valor)
        {
            return new ValorBoxing(p_valor);
        }

        public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
        {
            // DbType.UInt16 is passed to the shared numeric setup.
            return DescriptorTipoNumerico.InicializacionParametroBd(p_parametroBd, p_decorable, DbType.UInt16);
        }

        public string FormatoLiteral
        {
            get
            {
                return "{0}";
            }
        }
    }

    /// <summary>Tipo básico de estar en BD.</summary>
    internal class DescriptorUInt16Nulable : IDescriptorTipo
    {
        public Type Tipo { get { return typeof(ushort); } }

        public IExpresion ComoValorNet(IExpresion p_valorBd)
        {
            // Convert.ToUInt16(object) is selected by signature for DescriptorNulable<ushort>.
            return DescriptorNulable<ushort>.Convertir(p_valorBd, typeof(System.Convert).GetMethod("ToUInt16", new[] { typeof(object) }));
        }

        public IExpresion ComoValorBd(IDireccionable p_valor)
        {
            return DescriptorNulable<ushort>.ConvertirBd(p_valor);
        }

        public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
        {
            return DescriptorTipoNumerico.InicializacionParametroBd(p_parametroBd, p_decorable, DbType.UInt16);
        }

        public string FormatoLiteral
        {
            get
            {
                return "{0}";
            }
        }
    }

    /// <summary>Tipo básico de estar en BD.</summary>
    internal class DescriptorUInt32 : IDescriptorTipo
    {
        public Type Tipo { get { return typeof(uint); } }

        public IExpresion ComoValorNet(IExpresion p_valorBd)
        {
            // Convert.ToUInt32 accepts 0 to 4294967295; a negative stored value throws
            // OverflowException.
            return Expresion.Llamada("ToUInt32", typeof(System.Convert), p_valorBd);
        }

        public IExpresion ComoValorBd(IDireccionable p_valor)
        {
            return new ValorBoxing(p_valor);
        }

        public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
        {
            // DbType.UInt32 is passed to the shared numeric setup; this type has no nullable
            // descriptor in this set.
            return DescriptorTipoNumerico.InicializacionParametroBd(p_parametroBd, p_decorable, DbType.UInt32);
        }

        public string FormatoLiteral
        {
            get
            {
                return "{0}";
            }
        }
    }
}

using System;
using System.Web;
using System.Web.Mvc;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Dalrazo.B2B.HtmlHelpers
{
    #region ROWID

    /// <summary>
    /// Atributo para las propiedades del modelo que serán asociadas a columnas de tipo 
    /// Oracle: ROWID
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter
                 | AttributeTargets.ReturnValue,
                    Inherited = false,
                    AllowMultiple = false)]
    public sealed class ROWIDAttribute : SizeAttribute
    {
        #region Constructores

        public ROWIDAttribute() : base(18)
        {
        }

        #endregion
    }

    #endregion

    #region NUMBER

    /// <summary>
    /// Atributo para las propiedades del modelo que serán asociadas a columnas de tipo 
    /// Oracle: NUMBER
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter
                 | AttributeTargets.ReturnValue,
                    Inherited = false,
                    AllowMultiple = false)]
    public sealed class NUMBERAttribute : SizeAttribute
    {
        #region Constructores

        public NUMBERAttribute() : base(38, 0)
        {
        }

        public NUMBERAttribute(byte p_precision)
            : base(p_precision, 0)
        {
        }

        public NUMBERAttribute(byte p_precision, byte p_escala)
            : base(p_precision, p_escala)
        {
        }

        #endregion
    }

    #endregion

    #region DATE

    /// <summary>
    /// Atributo para las propiedades del modelo que serán asociadas a columnas de tipo 
    /// Oracle: DATE
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter
                 | AttributeTargets.ReturnValue,
                    Inherited = false,
                    AllowMultiple = false)]
    public sealed class DATEAttribute : Attribute
    {
        #region Constructores

        public DATEAttribute()
        {
        }

        #endregion
    }

    #endregion

    #region BOOLEAN

    /// <summary>
    /// Atributo para las propiedades del modelo que serán asociadas a columnas de tipo 
    /// Oracle: BOOLEAN
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter
                 | AttributeTargets.ReturnValue,
                    Inherited = false,
                    AllowMultiple = false)]
    public sealed class BOOLEANAttribute : Attribute
    {
        #region Constructores

        public BOOLEANAttribute()
        {
        }

        #endregion
    }

    #endregion
}

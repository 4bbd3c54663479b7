using System;
using Dalrazo.B2B.HtmlHelpers.Bd.Expresiones;
using Dalrazo.B2B.HtmlHelpers.Bd.Sentencias;

namespace Dalrazo.B2B.HtmlHelpers.Bd
{
    /// <summary>
    /// Describe cómo se intercambia un tipo .NET con la base de datos.
    /// </summary>
    internal interface IDescriptorTipo {

        /// <summary>
        /// Tipo .NET descrito.
        /// </summary>
        Type Tipo { get; }

        /// <summary>
        /// Formato (para <see cref="String.Format(string,object)"/>) con el que se escribe un
        /// valor del tipo como literal en las trazas.
        /// </summary>
        string FormatoLiteral { get; }

        /// <summary>
        /// Genera una sentencia con el código necesario para establecer la información del tipo
        /// en el parámetro de base de datos.
        /// </summary>
        /// <param name="p_parametroBd">
        /// Parámetro de base de datos del que establecer la información del tipo.
        /// </param>
        /// <param name="p_decorable">
        /// Elemento de origen (normalmente un parámetro) con sus atributos.
        /// </param>
        ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable);

        /// <summary>
        /// Genera una expresión que convierte un valor obtenido de la base de datos en el tipo .NET.
        /// </summary>
        /// <param name="p_valorBd">
        /// Valor obtenido de la base de datos.
        /// </param>
        IExpresion ComoValorNet(IExpresion p_valorBd);

        /// <summary>
        /// Genera una expresión que convierte un valor .NET en un valor para la base de datos.
        /// </summary>
        /// <param name="p_valor">
        /// Valor a convertir.
        /// </param>
        IExpresion ComoValorBd(IDireccionable p_valor);
    }
}

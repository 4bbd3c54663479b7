/*
 * Rewrites a command whose SQL names parameters with @ into positional ? placeholders, rebuilding
 * its parameter list in the order the names occur in the text.
 */
namespace Dalrazo.B2B.HtmlHelpers.Bd.OleDb
{
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Text.RegularExpressions;

    /// <summary>Extensiones para IDbCommand para Oracle.</summary>
    public static class OleDbCommandExtensions
    {
        /// <summary>Convierte parámetros que usan el prefijo @ a ?.</summary>
        /// <param name="command">El command.</param>
        public static void ConvertNamedParametersToPositionalParameters(IDbCommand command)
        {
            var newParameters = new List<IDbDataParameter>();

            // Each @word found in the text becomes ? and adds a copy to the new list, so a name
            // used twice yields two copies; unknown names stay in the text unchanged.
            command.CommandText = Regex.Replace(command.CommandText, "(@\\w*)", match =>
            {
                // Parameter names are stored without @, so the prefix is added before comparing.
                var p = command.Parameters.OfType<IDbDataParameter>().FirstOrDefault(existing => "@" + existing.ParameterName == match.Groups[1].Value);

                if (p != null)
                {
                    var count = newParameters.Count;
                    var newParam = command.CreateParameter();
                    newParam.ParameterName = "@parameter" + count;
                    newParam.Direction = p.Direction;
                    newParam.DbType = p.DbType;
                    newParam.Size = p.Size;
                    newParam.Scale = p.Scale;
                    newParam.Precision = p.Precision;
                    newParam.Value = p.Value;
                    newParameters.Add(newParam);
                    return "?";
                }

                return match.Value;
            });

            // Clearing must happen after the replace, since the lookup above reads the old
            // collection.
            command.Parameters.Clear();
            foreach (var p in newParameters)
            {
                command.Parameters.Add(p);
            }
        }
    }
}

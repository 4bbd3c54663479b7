/*
 * Rewrites a command's named placeholders into positional "?" markers and rebuilds its parameter
 * collection so the parameters follow their order in the text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.OleDb;
using System.Text.RegularExpressions;

namespace Dalrazo.B2B.HtmlHelpers.Bd.OracleClient
{
    public static class OleDbCommandExtensions
    {
        public static void ConvertNamedParametersToPositionalParameters(IDbCommand command)
        {
            IList<IDbDataParameter> newParameters = new List<IDbDataParameter>();

            command.CommandText = Regex.Replace(command.CommandText, @"(@\w*)", match =>
            {
                // Stored names are compared with "@" prepended, so "id" matches the token "@id";
                // unmatched tokens stay in the text.
                var param = command.Parameters.OfType<IDbDataParameter>().FirstOrDefault(existing => "@" + existing.ParameterName == match.Groups[1].Value);
                if (param != null)
                {
                    // Each occurrence gets its own copy: "@id ... @id" yields @parameter0 and
                    // @parameter1 with the same value.
                    var position = newParameters.Count;
                    var p = command.CreateParameter();
                    p.ParameterName = "@parameter" + position.ToString();
                    p.Direction = param.Direction;
                    p.DbType = param.DbType;
                    p.Size = param.Size;
                    p.Scale = param.Scale;
                    p.Precision = param.Precision;
                    p.Value = param.Value;
                    newParameters.Add(p);
                    return "?";
                }
                return match.Value;
            });

            // Cleared only after replacement, since the lambda reads the original parameters.
            command.Parameters.Clear();
            foreach (var p in newParameters)
                command.Parameters.Add(p);

        }
    }
}

using System.Collections.Generic;
using System.Text.RegularExpressions;
using Autodesk.Factory.Core.Data.FactoryDataModel;

namespace Autodesk.Factory.Utils
{
    /// <summary>
    /// Evaluates the text expressions of asset properties: an expression starts with '=' and names
    /// parameters in angle brackets, e.g. "=Conveyor &lt;Length&gt;". Other text is returned as it is.
    /// </summary>
    public static class ExpressionParseUtils
    {
        private static readonly Regex s_parameter = new Regex("<([^<>]+)>");

        /// <summary>The text with each known parameter replaced by its value; an unknown one stays as written.</summary>
        public static string ParseExpression(string expression, Dictionary<string, FactoryParameter> parameters)
        {
            if (string.IsNullOrEmpty(expression) || expression[0] != '=')
            {
                return expression;
            }
            return s_parameter.Replace(expression.Substring(1),
                m => parameters.TryGetValue(m.Groups[1].Value.Trim(), out FactoryParameter parameter) ? parameter.ParameterValue : m.Value);
        }
    }
}

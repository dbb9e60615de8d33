// Stand-in for the simulation server: the values of parameters (see ObjectStore.cs).
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Rennetor.CommunicationUtil;

namespace Rennetor.Server
{
    public partial class ObjectStore
    {
        /// <summary>
        /// evaluate(name) and evaluateUnit(name) of a parameter list. A parameter's expression is
        /// a number with an optional unit in brackets, the name of another parameter, or arithmetic
        /// (+ - * / and parentheses) of numbers and parameters without units; what else the server
        /// would evaluate is refused.
        /// </summary>
        private JsonObject CallEvaluated(StoreObject target, string method, List<Value> args)
        {
            (double value, string unit) = Evaluate(target, Text(args, 0), 0);
            return method == "evaluate" ? Primitive(new Value(DataTypeSerializer.CLASS_DOUBLE, value)) : Primitive(new Value(DataTypeSerializer.CLASS_STRING, unit));
        }

        private static (double, string) Evaluate(StoreObject target, string name, int depth)
        {
            if (depth > 32 || !target.Properties.TryGetValue(name, out Value stored) || stored.Data is not string expression)
            {
                throw new StandInException("Cannot_evaluate " + name);
            }
            expression = expression.Trim();
            Match literal = Regex.Match(expression, @"^([-+]?(?:\d+\.?\d*|\.\d+)(?:[eE][-+]?\d+)?)\s*(?:\[(.*)\])?$");
            if (literal.Success)
            {
                return (double.Parse(literal.Groups[1].Value, CultureInfo.InvariantCulture), literal.Groups[2].Value);
            }
            if (Regex.IsMatch(expression, @"^[A-Za-z_]\w*$"))
            {
                return Evaluate(target, expression, depth + 1);
            }
            string numbers = Regex.Replace(expression, @"[A-Za-z_]\w*", reference =>
            {
                (double value, string unit) = Evaluate(target, reference.Value, depth + 1);
                if (unit.Length > 0)
                {
                    throw new StandInException("Cannot_evaluate " + name);
                }
                return "(" + value.ToString("R", CultureInfo.InvariantCulture) + ")";
            });
            try
            {
                return (Convert.ToDouble(new DataTable().Compute(numbers, null), CultureInfo.InvariantCulture), "");
            }
            catch (Exception e) when (e is EvaluateException || e is SyntaxErrorException || e is InvalidCastException)
            {
                throw new StandInException("Cannot_evaluate " + name);
            }
        }
    }
}

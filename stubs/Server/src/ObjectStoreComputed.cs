// Stand-in for the simulation server: what a study's run and an evaluation compute from the stored model (see ObjectStore.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using Rennetor.CommunicationUtil;

namespace Rennetor.Server
{
    public partial class ObjectStore
    {
        /// <summary>
        /// The definitions (parameters and variables by name) that each solution was computed with.
        /// </summary>
        private readonly Dictionary<StoreObject, Dictionary<string, string>> solutions = new();

        /// <summary>
        /// The name of each dof of each solution, as the model's physics were at the run.
        /// </summary>
        private readonly Dictionary<StoreObject, string[]> dofs = new();

        /// <summary>
        /// The calls that compute, from the stored model: a parameter's value and unit, a study's
        /// run, the study a solution belongs to and a study's solutions of a type, a numerical feature's
        /// results and its result into its table, a solution's dofs, a selection's entities, a free tag, a label, a table's row.
        /// Null for every other call. Nothing is simulated: a solution holds the model's parameters
        /// and variables as they were at the run, and an expression is evaluated from them.
        /// </summary>
        private JsonObject CallComputed(StoreObject target, string method, List<Value> args)
        {
            switch (method)
            {
                case "evaluate" when args.Count == 1:
                    return Primitive(new Value(DataTypeSerializer.CLASS_DOUBLE, Evaluate(Text(args, 0), Definitions(objects[target.ModelId])).Number));
                case "evaluate" when args.Count == 2:
                    // In the unit given: the value divided by one of that unit, which must leave no unit.
                    Quantity inUnit = Evaluate(Text(args, 0), Definitions(objects[target.ModelId])).Times(Evaluate("1[" + Text(args, 1) + "]", new Dictionary<string, string>()), -1);
                    if (inUnit.Unit.Count > 0)
                    {
                        throw new StandInException("Inconsistent_units " + Text(args, 1));
                    }
                    return Primitive(new Value(DataTypeSerializer.CLASS_DOUBLE, inUnit.Number));
                case "evaluateUnit" when args.Count == 1:
                    return Primitive(new Value(DataTypeSerializer.CLASS_STRING, Evaluate(Text(args, 0), Definitions(objects[target.ModelId])).UnitText()));
                case "run" when InList(target, "study"):
                    Run(target);
                    return Primitive(null);
                case "getSolverSequences" when InList(target, "study"):
                    return Primitive(new Value(DataTypeSerializer.CLASS_STRING_ARRAY, ListOf(objects[target.ModelId], "sol").Children
                        .Where(sol => Property(sol, "study") == target.Tag && sol.Type == Text(args, 0)).Select(sol => sol.Tag).ToArray()));
                case "study" when args.Count == 0 && InList(target, "sol"):
                    return Primitive(new Value(DataTypeSerializer.CLASS_STRING, Property(target, "study")));
                case "setResult" when InList(target, "numerical"):
                    SetResult(target);
                    return Primitive(null);
                case "set" when args.Count == 1 && args[0].Data is int[]:
                    target.Properties["entities"] = args[0];
                    return Entity(target);
                case "uniquetag" when args.Count == 1:
                    return Primitive(new Value(DataTypeSerializer.CLASS_STRING, FreeTag(target, Text(args, 0))));
                case "setInterpolationCoordinates" when InList(target, "numerical"):
                    target.Properties["coordinates"] = args[0];
                    return Primitive(null);
                case "getReal" when args.Count == 0 && InList(target, "numerical"):
                    return Primitive(new Value(DataTypeSerializer.CLASS_DOUBLE_MATRIX, Results(target)));
                case "getData" when args.Count == 0 && InList(target, "numerical"):
                    return Primitive(new Value(DataTypeSerializer.CLASS_DOUBLE_ARRAY3D, Results(target).Select(values => new[] { values }).ToArray()));
                case "getData" when InList(target, "numerical"):
                    return Primitive(new Value(DataTypeSerializer.CLASS_DOUBLE_MATRIX, new[] { Results(target)[(int)args[0].Data] }));
                case "dofNames" when SolutionDofs(target) is string[] names:
                    return Primitive(new Value(DataTypeSerializer.CLASS_STRING_ARRAY, names.Distinct().ToArray()));
                case "nameInds" when SolutionDofs(target) is string[] names:
                    return Primitive(new Value(DataTypeSerializer.CLASS_INT_ARRAY, names.Select(n => Array.IndexOf(names.Distinct().ToArray(), n)).ToArray()));
                case "getRealRow":
                    return Primitive(new Value(DataTypeSerializer.CLASS_DOUBLE_ARRAY, DescribedOf(target).Rows[(int)args[0].Data]));
            }
            return null;
        }

        /// <summary>
        /// A created object's defaults: a numerical feature writes into a new table until it is
        /// given one; a material has its basic property group, def.
        /// </summary>
        private void Initialise(StoreObject created)
        {
            if (InList(created, "numerical"))
            {
                created.Properties["table"] = new Value(DataTypeSerializer.CLASS_STRING, "new");
            }
            if (InList(created, "material"))
            {
                StoreObject groups = ListOf(created, "propertyGroup");
                groups.Children.Add(New(groups, types.ReturnedClass(groups.ClassName, "create", 2), "def"));
            }
        }

        /// <summary>
        /// Solves the study: its solution (the one attached to it, else a new one) takes the type
        /// of the study's first step and the model's definitions as they are now; a solution
        /// dataset on the model's first geometry shows it.
        /// </summary>
        private void Run(StoreObject study)
        {
            StoreObject model = objects[study.ModelId];
            StoreObject step = Items(study).Children.FirstOrDefault()
                ?? throw new StandInException("No_study_steps_in " + study.Tag);
            StoreObject sol = ListOf(model, "sol").Children.FirstOrDefault(s => Property(s, "study") == study.Tag) ?? Created(ListOf(model, "sol"), "sol", null);
            sol.Properties["study"] = new Value(DataTypeSerializer.CLASS_STRING, study.Tag);
            sol.Type = step.Type;
            solutions[sol] = Definitions(model);
            dofs[sol] = Dofs(model);
            StoreObject datasets = ListOf(ListOf(model, "result"), "dataset");
            if (!datasets.Children.Any(d => d.Type == "Solution" && Property(d, "solution") == sol.Tag))
            {
                StoreObject dataset = Created(datasets, "dset", "Solution");
                dataset.Properties["solution"] = new Value(DataTypeSerializer.CLASS_STRING, sol.Tag);
                dataset.Properties["geom"] = new Value(DataTypeSerializer.CLASS_STRING, ListOf(model, "geom").Children.FirstOrDefault()?.Tag);
            }
        }

        /// <summary>
        /// The dofs of a solution of the model as it is now, the name of each: for each physics
        /// interface, a dof of each field component it was created with (its default field names)
        /// at each entity of its selection (the entities stand for the mesh's nodes).
        /// </summary>
        private string[] Dofs(StoreObject model)
        {
            IEnumerable<StoreObject> Tree(StoreObject node) => node.Lists.Values.Concat(node.Children).SelectMany(Tree).Prepend(node);
            return Tree(model).Where(physics => InList(physics, "physics") && createdWith.ContainsKey(physics))
                .SelectMany(physics => Points(physics).SelectMany(entity => createdWith[physics]
                    .SelectMany(arg => arg.Data as string[] ?? (arg.Data as string[][])?.SelectMany(names => names).ToArray() ?? new string[0])))
                .ToArray();
        }

        /// <summary>
        /// The dof names of the solution whose xmeshInfo().dofs() the target is; null for another object.
        /// </summary>
        private string[] SolutionDofs(StoreObject target)
        {
            StoreObject sol = target.Tag == "dofs" && target.Parent?.Tag == "xmeshInfo" ? target.Parent.Parent : null;
            if (sol == null || !InList(sol, "sol"))
            {
                return null;
            }
            return dofs.TryGetValue(sol, out string[] names) ? names : throw new StandInException("No_solution_computed_for " + sol.Tag);
        }

        /// <summary>
        /// Evaluates the feature's expressions on the solution of its dataset and puts them into its
        /// table (a new one when it has none): one row, or for a point evaluation a row per point
        /// of its selection, the point first.
        /// </summary>
        private void SetResult(StoreObject feature)
        {
            StoreObject result = ListOf(objects[feature.ModelId], "result");
            Dictionary<string, string> definitions = SolutionOf(feature);
            string[] expressions = Expressions(feature);
            Quantity[] values = expressions.Select(e => Evaluate(e, definitions)).ToArray();
            List<string> headers = expressions.Select((e, i) => values[i].UnitText() == "" ? e : e + " (" + values[i].UnitText() + ")").ToList();
            List<double[]> rows = new List<double[]>();
            if (feature.Type == "EvalPoint")
            {
                headers.Insert(0, "Point");
                rows.AddRange(Points(feature).Select(p => new double[] { p }.Concat(values.Select(v => v.Number)).ToArray()));
            }
            else
            {
                rows.Add(values.Select(v => v.Number).ToArray());
            }
            StoreObject tables = ListOf(result, "table");
            string tableTag = Property(feature, "table");
            StoreObject table = tableTag == null || tableTag == "new" ? Created(tables, "tbl", "Table") : Child(tables, tableTag);
            feature.Properties["table"] = new Value(DataTypeSerializer.CLASS_STRING, table.Tag);
            Described more = DescribedOf(table);
            more.Headers.Clear();
            more.Headers.AddRange(headers);
            more.Rows.Clear();
            more.Rows.AddRange(rows);
        }

        /// <summary>
        /// The feature's results, a row for each expression: its value at each point of an
        /// interpolation or a point evaluation, else its one value.
        /// </summary>
        private double[][] Results(StoreObject feature)
        {
            Dictionary<string, string> definitions = SolutionOf(feature);
            int points = feature.Type == "EvalPoint" ? Points(feature).Length : 1;
            return Expressions(feature).Select(e => feature.Type == "Interp" ? Interpolated(feature, e) : Enumerable.Repeat(Evaluate(e, definitions).Number, points).ToArray()).ToArray();
        }

        private static string[] Expressions(StoreObject feature)
        {
            object expression = feature.Properties.TryGetValue("expr", out Value expr) ? expr.Data : null;
            return expression as string[] ?? new[] { expression as string ?? throw new StandInException("No_expression") };
        }

        /// <summary>
        /// The points of a point evaluation's selection.
        /// </summary>
        private static int[] Points(StoreObject feature)
        {
            return feature.Lists.TryGetValue("selection", out StoreObject selection) && selection.Properties.TryGetValue("entities", out Value entities) ? (int[])entities.Data : new int[0];
        }

        /// <summary>
        /// The definitions of the solution that the feature's dataset shows.
        /// </summary>
        private Dictionary<string, string> SolutionOf(StoreObject feature)
        {
            StoreObject model = objects[feature.ModelId];
            StoreObject dataset = Child(ListOf(ListOf(model, "result"), "dataset"), Property(feature, "data") ?? "none");
            StoreObject sol = ListOf(model, "sol").Children.FirstOrDefault(s => s.Tag == Property(dataset, "solution"));
            if (sol == null || !solutions.TryGetValue(sol, out Dictionary<string, string> definitions))
            {
                throw new StandInException("No_solution_computed_for " + dataset.Tag);
            }
            return definitions;
        }

        /// <summary>
        /// An interpolation's expression on its dataset's solution at each of its coordinates (one
        /// array a space dimension), which stand for x, y and z in metres.
        /// </summary>
        private double[] Interpolated(StoreObject feature, string expression)
        {
            double[][] coordinates = (double[][])feature.Properties["coordinates"].Data;
            return Enumerable.Range(0, coordinates.Length == 0 ? 0 : coordinates[0].Length).Select(point =>
            {
                var at = new Dictionary<string, string>(SolutionOf(feature));
                for (int d = 0; d < coordinates.Length; d++)
                {
                    at["xyz"[d].ToString()] = coordinates[d][point].ToString("R", System.Globalization.CultureInfo.InvariantCulture) + "[m]";
                }
                return Evaluate(expression, at).Number;
            }).ToArray();
        }

        private Described DescribedOf(StoreObject target)
        {
            if (!described.TryGetValue(target, out Described more))
            {
                more = described[target] = new Described();
            }
            return more;
        }

        /// <summary>
        /// True when the object is an item of its parent's list of that name.
        /// </summary>
        private static bool InList(StoreObject target, string list)
        {
            return target.Parent != null && target.Parent.Tag == list && target.Parent.Parent?.Lists.GetValueOrDefault(list) == target.Parent;
        }

        /// <summary>
        /// The list that the parent's accessor of that name returns.
        /// </summary>
        private StoreObject ListOf(StoreObject parent, string name)
        {
            if (!parent.Lists.TryGetValue(name, out StoreObject list))
            {
                list = parent.Lists[name] = New(parent, types.ReturnedClass(parent.ClassName, name, 0), name);
            }
            return list;
        }

        /// <summary>
        /// A new item of the list, tagged with the prefix and the lowest free number.
        /// </summary>
        private StoreObject Created(StoreObject list, string prefix, string type)
        {
            StoreObject created = New(list, types.ReturnedClass(list.ClassName, "create", 2), FreeTag(list, prefix));
            created.Type = type;
            list.Children.Add(created);
            return created;
        }

        /// <summary>
        /// The prefix with the lowest number that no item of the list has as its tag.
        /// </summary>
        private static string FreeTag(StoreObject list, string prefix)
        {
            int n = 1;
            while (list.Children.Any(c => c.Tag == prefix + n))
            {
                n++;
            }
            return prefix + n;
        }

        private static string Property(StoreObject target, string name)
        {
            return target.Properties.TryGetValue(name, out Value value) ? value.Data as string : null;
        }

        /// <summary>
        /// The model's parameters (its param lists and their groups) and variables (the items of
        /// its variable lists), by name, as expressions.
        /// </summary>
        private static Dictionary<string, string> Definitions(StoreObject model)
        {
            Dictionary<string, string> definitions = new Dictionary<string, string>();
            void Walk(StoreObject node)
            {
                foreach (var list in node.Lists)
                {
                    IEnumerable<StoreObject> holders = list.Key == "param" ? list.Value.Children.Prepend(list.Value) : list.Key == "variable" ? list.Value.Children : Enumerable.Empty<StoreObject>();
                    foreach (var property in holders.SelectMany(h => h.Properties).Where(p => Values.Text(p.Value) != null))
                    {
                        definitions.TryAdd(property.Key, Values.Text(property.Value));
                    }
                    Walk(list.Value);
                }
                foreach (StoreObject child in node.Children)
                {
                    Walk(child);
                }
            }
            Walk(model);
            return definitions;
        }

        /// <summary>
        /// The value of an expression such as "2*L+1[m]" from the definitions, with its unit.
        /// </summary>
        private static Quantity Evaluate(string expression, Dictionary<string, string> definitions)
        {
            HashSet<string> evaluating = new HashSet<string>();
            Quantity Name(string name)
            {
                if (!definitions.TryGetValue(name, out string defined) || !evaluating.Add(name))
                {
                    throw new StandInException("Undefined_variable " + name);
                }
                Quantity value = new Parser(defined, Name).Parse();
                evaluating.Remove(name);
                return value;
            }
            return new Parser(expression, Name).Parse();
        }

        /// <summary>
        /// A number with its unit as powers of unit symbols (each symbol its own base unit).
        /// </summary>
        private sealed class Quantity
        {
            public double Number;
            public SortedDictionary<string, double> Unit = new SortedDictionary<string, double>();

            public Quantity Times(Quantity other, int sign)
            {
                Quantity product = new Quantity { Number = sign > 0 ? Number * other.Number : Number / other.Number, Unit = new SortedDictionary<string, double>(Unit) };
                foreach (var power in other.Unit)
                {
                    product.Unit[power.Key] = product.Unit.GetValueOrDefault(power.Key) + sign * power.Value;
                    if (product.Unit[power.Key] == 0)
                    {
                        product.Unit.Remove(power.Key);
                    }
                }
                return product;
            }

            public string UnitText()
            {
                string Powers(IEnumerable<KeyValuePair<string, double>> powers)
                {
                    return string.Join("*", powers.Select(p => Math.Abs(p.Value) == 1 ? p.Key : p.Key + "^" + Math.Abs(p.Value).ToString(CultureInfo.InvariantCulture)));
                }
                var above = Unit.Where(p => p.Value > 0).ToList();
                var below = Unit.Where(p => p.Value < 0).ToList();
                string text = above.Count == 0 ? (below.Count == 0 ? "" : "1") : Powers(above);
                return below.Count == 0 ? text : text + "/" + (below.Count == 1 ? Powers(below) : "(" + Powers(below) + ")");
            }
        }

        /// <summary>
        /// Sums, products, quotients, powers, signs, parentheses, numbers, names and units in
        /// brackets after a number, name or parenthesis; a name inside brackets is a unit symbol.
        /// </summary>
        private sealed class Parser
        {
            private readonly string text;
            private readonly Func<string, Quantity> name;
            private int at;

            public Parser(string text, Func<string, Quantity> name)
            {
                this.text = text.Replace(" ", "");
                this.name = name;
            }

            public Quantity Parse()
            {
                Quantity value = Sum();
                if (at < text.Length)
                {
                    throw new StandInException("Syntax_error_in_expression " + text);
                }
                return value;
            }

            private bool Next(char c)
            {
                if (at < text.Length && text[at] == c)
                {
                    at++;
                    return true;
                }
                return false;
            }

            private Quantity Sum()
            {
                Quantity value = Product();
                while (at < text.Length && (text[at] == '+' || text[at] == '-'))
                {
                    double sign = text[at++] == '+' ? 1 : -1;
                    value = new Quantity { Number = value.Number + sign * Product().Number, Unit = value.Unit };
                }
                return value;
            }

            private Quantity Product()
            {
                Quantity value = Power();
                while (at < text.Length && (text[at] == '*' || text[at] == '/'))
                {
                    int sign = text[at++] == '*' ? 1 : -1;
                    value = value.Times(Power(), sign);
                }
                return value;
            }

            private Quantity Power()
            {
                Quantity value = Signed();
                if (!Next('^'))
                {
                    return value;
                }
                double exponent = Power().Number;
                return new Quantity { Number = Math.Pow(value.Number, exponent), Unit = new SortedDictionary<string, double>(value.Unit.ToDictionary(p => p.Key, p => p.Value * exponent)) };
            }

            private Quantity Signed()
            {
                if (Next('-'))
                {
                    Quantity value = Signed();
                    return new Quantity { Number = -value.Number, Unit = value.Unit };
                }
                Quantity primary = Primary();
                while (Next('['))
                {
                    int end = text.IndexOf(']', at);
                    if (end < 0)
                    {
                        throw new StandInException("Syntax_error_in_expression " + text);
                    }
                    Quantity unit = new Parser(text.Substring(at, end - at), symbol => new Quantity { Number = 1, Unit = { [symbol] = 1 } }).Parse();
                    primary = primary.Times(new Quantity { Number = 1, Unit = unit.Unit }, 1);
                    at = end + 1;
                }
                return primary;
            }

            private Quantity Primary()
            {
                if (Next('('))
                {
                    Quantity value = Sum();
                    if (!Next(')'))
                    {
                        throw new StandInException("Syntax_error_in_expression " + text);
                    }
                    return value;
                }
                int start = at;
                if (at < text.Length && (char.IsDigit(text[at]) || text[at] == '.'))
                {
                    while (at < text.Length && (char.IsDigit(text[at]) || text[at] == '.' || ((text[at] == 'e' || text[at] == 'E') && at + 1 < text.Length && (char.IsDigit(text[at + 1]) || text[at + 1] == '-'))))
                    {
                        at += text[at] == 'e' || text[at] == 'E' ? 2 : 1;
                    }
                    return new Quantity { Number = double.Parse(text.Substring(start, at - start), CultureInfo.InvariantCulture) };
                }
                while (at < text.Length && (char.IsLetterOrDigit(text[at]) || text[at] == '_'))
                {
                    at++;
                }
                if (at == start)
                {
                    throw new StandInException("Syntax_error_in_expression " + text);
                }
                return name(text.Substring(start, at - start));
            }
        }
    }
}

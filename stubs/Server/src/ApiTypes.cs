// Stand-in for the simulation server: the return types that the model API declares (see Program.cs).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Rennetor.Server
{
    /// <summary>
    /// Reads the model API's assembly (VelteLix.dll) without running it: a call returns the proxy
    /// class of the interface that the client's method of that name and argument count declares
    /// (XImpl beside interface X); a util call is looked up on VelteLix.Util.ModelUtil.
    /// </summary>
    public class ApiTypes : IDeclaredTypes
    {
        private readonly Assembly api;
        private readonly ConventionTypes names = new ConventionTypes();

        public ApiTypes(string apiAssembly)
        {
            string[] paths = Directory.GetFiles(RuntimeEnvironment.GetRuntimeDirectory(), "*.dll")
                .Concat(Directory.GetFiles(Path.GetDirectoryName(Path.GetFullPath(apiAssembly)), "*.dll")).ToArray();
            api = new MetadataLoadContext(new PathAssemblyResolver(paths), "System.Private.CoreLib").LoadFromAssemblyPath(Path.GetFullPath(apiAssembly));
        }

        public string ReturnedClass(string className, string method, int argumentCount)
        {
            Type returned = Declared(className, method, argumentCount)?.ReturnType;
            if (returned?.Namespace == null || !returned.Namespace.StartsWith("VelteLix"))
            {
                return null;
            }
            if (returned.IsInterface)
            {
                return api.GetType(returned.Namespace + "." + returned.Name + "Impl")?.FullName;
            }
            return returned.IsAbstract ? null : returned.FullName;
        }

        public string ReturnedType(string className, string method, int argumentCount)
        {
            return Declared(className, method, argumentCount)?.ReturnType.FullName;
        }

        /// <summary>
        /// True when the client's method returns nothing.
        /// </summary>
        public bool IsAction(string className, string method, int argumentCount)
        {
            return Declared(className, method, argumentCount)?.ReturnType.FullName == "System.Void";
        }

        public string ServerClassName(string clientClass)
        {
            return names.ServerClassName(clientClass);
        }

        /// <summary>
        /// The method that the class itself declares, else the nearest base class's (a redeclared
        /// method hides the base's one); by its name alone when no overload takes that many
        /// arguments.
        /// </summary>
        private MethodInfo Declared(string className, string method, int argumentCount)
        {
            MethodInfo[] named = Methods(api.GetType(className ?? "VelteLix.Util.ModelUtil"), method).ToArray();
            return named.FirstOrDefault(m => m.GetParameters().Length == argumentCount) ?? named.FirstOrDefault();
        }

        private static System.Collections.Generic.IEnumerable<MethodInfo> Methods(Type type, string method)
        {
            for (; type != null; type = type.BaseType)
            {
                foreach (MethodInfo found in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly))
                {
                    if (found.Name == method)
                    {
                        yield return found;
                    }
                }
            }
        }
    }
}

// Stand-in for the simulation server: the client classes of returned model objects (see Program.cs).
namespace Rennetor.Server
{
    /// <summary>
    /// Which client class a call returns, so that the answer names the type the client's API
    /// declares. An implementation that reads the model API's own declarations can take the place
    /// of the naming rules below.
    /// </summary>
    public interface IDeclaredTypes
    {
        /// <summary>
        /// The client class (e.g. VelteLix.ModelImpl) of the model object that the method of the
        /// class returns, or null when the method returns no model object.
        /// </summary>
        string ReturnedClass(string className, string method, int argumentCount);

        /// <summary>
        /// The full name of the type that the method of the class returns (System.String,
        /// System.Double[][]), or null when it is not known.
        /// </summary>
        string ReturnedType(string className, string method, int argumentCount);

        /// <summary>
        /// True when the method of the class returns nothing (an action such as a study's run),
        /// so that the stand-in answers it without a value.
        /// </summary>
        bool IsAction(string className, string method, int argumentCount);

        /// <summary>
        /// The server's name of a client class, whose package the client maps back to its
        /// namespace.
        /// </summary>
        string ServerClassName(string clientClass);
    }

    /// <summary>
    /// The model API's naming rules: a model is a ModelImpl, a list XListImpl creates XImpl
    /// objects, an accessor x() returns the list XListImpl.
    /// </summary>
    public class ConventionTypes : IDeclaredTypes
    {
        public string ReturnedClass(string className, string method, int argumentCount)
        {
            if (className == null)
            {
                return method is "create" or "model" or "load" or "loadCopy" or "loadProtected" or "loadRecovery" ? "VelteLix.ModelImpl" : null;
            }
            if (method == "create")
            {
                return className.EndsWith("ListImpl") ? className[..^"ListImpl".Length] + "Impl" : "VelteLix.ModelEntityImpl";
            }
            if (argumentCount == 0 && method.Length > 0 && char.IsLower(method[0]))
            {
                return "VelteLix." + char.ToUpperInvariant(method[0]) + method[1..] + "ListImpl";
            }
            return null;
        }

        public string ReturnedType(string className, string method, int argumentCount)
        {
            return null;
        }

        public bool IsAction(string className, string method, int argumentCount)
        {
            return false;
        }

        public string ServerClassName(string clientClass)
        {
            string name = clientClass.Substring(clientClass.LastIndexOf('.') + 1);
            if (clientClass.StartsWith("VelteLix.PhysicsPkg."))
            {
                return "com.rennetor.model.physics." + name;
            }
            if (clientClass.StartsWith("VelteLix.ApplicationPkg."))
            {
                return "com.rennetor.model.application." + name;
            }
            return "com.rennetor.model." + name;
        }
    }
}

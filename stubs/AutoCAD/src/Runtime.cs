// Stand-in for AutoCAD's runtime types (a plain replacement, not AutoCAD): errors, runtime classes
// and the loading of an extension application.
using System;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Runtime
{
    public enum ErrorStatus { OK = 0, KeyNotFound, NullObjectId, NotOpenForWrite, InvalidInput, FilerError, FileNotFound, NoDocument }

    public class Exception : System.Exception
    {
        public Exception(ErrorStatus errorStatus) : base(errorStatus.ToString()) { ErrorStatus = errorStatus; }
        public ErrorStatus ErrorStatus { get; }
    }

    /// <summary>The entry class that AutoCAD creates and starts when it loads the assembly.</summary>
    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }

    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ExtensionApplicationAttribute : Attribute
    {
        public ExtensionApplicationAttribute(Type type) { Type = type; }
        public Type Type { get; }
    }

    /// <summary>A runtime class: the .NET type of the objects that belong to it.</summary>
    [Serializable]
    public class RXClass
    {
        internal RXClass(Type type) { Type = type; }
        internal Type Type { get; }
        public bool IsDerivedFrom(RXClass other) { return other.Type.IsAssignableFrom(Type); }
    }

    [Serializable]
    public class RXObject : IDisposable
    {
        public static RXClass GetClass(Type type) { return new RXClass(type); }

        /// <summary>The object behind a pointer that QueryX handed out.</summary>
        public static RXObject Create(IntPtr unmanagedPointer, bool autoDelete)
        {
            return (RXObject)GCHandle.FromIntPtr(unmanagedPointer).Target;
        }

        internal IntPtr Pointer
        {
            get
            {
                if (pointer == IntPtr.Zero)
                    pointer = GCHandle.ToIntPtr(GCHandle.Alloc(this));
                return pointer;
            }
        }
        [NonSerialized] private IntPtr pointer;

        public void Dispose() { }
    }
}

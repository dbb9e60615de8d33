// Stand-in for the Inventor API: a document's private storage, handed out as the host does, as
// a COM object (IStorage) whose streams are COM objects (IStream).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using STATSTG = System.Runtime.InteropServices.ComTypes.STATSTG;

namespace Inventor
{
    /// <summary>The slots of the COM IStorage interface up to Commit, in their order.</summary>
    [ComVisible(true), Guid("0000000b-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IStorageSlots
    {
        void CreateStream([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, uint grfMode, uint reserved1, uint reserved2, out IntPtr ppstm);
        void OpenStream([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, IntPtr reserved1, uint grfMode, uint reserved2, out IntPtr ppstm);
        void CreateStorage([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, uint grfMode, uint reserved1, uint reserved2, out IStorageSlots ppstg);
        void OpenStorage([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, IStorageSlots pstgPriority, uint grfMode, IntPtr snbExclude, uint reserved, out IStorageSlots ppstg);
        void CopyTo(uint ciidExclude, IntPtr rgiidExclude, IntPtr snbExclude, IStorageSlots pstgDest);
        void MoveElementTo([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, IStorageSlots pstgDest, [MarshalAs(UnmanagedType.LPWStr)] string pwcsNewName, uint grfFlags);
        void Commit(uint grfCommitFlags);
    }

    /// <summary>Streams of one storage, kept in the document (and so in its file) once committed.</summary>
    [ComVisible(true)]
    public class PrivateStorage : IStorageSlots
    {
        private readonly Dictionary<string, byte[]> streams;

        internal PrivateStorage(Dictionary<string, byte[]> streams) { this.streams = streams; }

        public void CreateStream(string pwcsName, uint grfMode, uint reserved1, uint reserved2, out IntPtr ppstm)
        {
            ppstm = ComObject.Pointer(new PrivateStream(streams, pwcsName, new byte[0]), typeof(IStream));
        }

        public void OpenStream(string pwcsName, IntPtr reserved1, uint grfMode, uint reserved2, out IntPtr ppstm)
        {
            if (!streams.ContainsKey(pwcsName)) throw new COMException("No stream " + pwcsName, unchecked((int)0x80030002));
            ppstm = ComObject.Pointer(new PrivateStream(streams, pwcsName, streams[pwcsName]), typeof(IStream));
        }

        public void CreateStorage(string pwcsName, uint grfMode, uint reserved1, uint reserved2, out IStorageSlots ppstg) { throw new NotSupportedException(); }
        public void OpenStorage(string pwcsName, IStorageSlots pstgPriority, uint grfMode, IntPtr snbExclude, uint reserved, out IStorageSlots ppstg) { throw new NotSupportedException(); }
        public void CopyTo(uint ciidExclude, IntPtr rgiidExclude, IntPtr snbExclude, IStorageSlots pstgDest) { throw new NotSupportedException(); }
        public void MoveElementTo(string pwcsName, IStorageSlots pstgDest, string pwcsNewName, uint grfFlags) { throw new NotSupportedException(); }

        public void Commit(uint grfCommitFlags) { }
    }

    /// <summary>A stream of a private storage; Commit stores what was written.</summary>
    [ComVisible(true)]
    public class PrivateStream : IStream
    {
        private readonly Dictionary<string, byte[]> streams;
        private readonly string name;
        private readonly MemoryStream data = new MemoryStream();

        internal PrivateStream(Dictionary<string, byte[]> streams, string name, byte[] content)
        {
            this.streams = streams;
            this.name = name;
            data.Write(content, 0, content.Length);
            data.Position = 0;
        }

        public void Read(byte[] pv, int cb, IntPtr pcbRead)
        {
            int n = data.Read(pv, 0, cb);
            if (pcbRead != IntPtr.Zero) Marshal.WriteInt32(pcbRead, n);
        }

        public void Write(byte[] pv, int cb, IntPtr pcbWritten)
        {
            data.Write(pv, 0, cb);
            if (pcbWritten != IntPtr.Zero) Marshal.WriteInt32(pcbWritten, cb);
        }

        public void Commit(int grfCommitFlags) { streams[name] = data.ToArray(); }

        public void Stat(out STATSTG pstatstg, int grfStatFlag)
        {
            pstatstg = new STATSTG { cbSize = data.Length, type = 2 };
        }

        public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition)
        {
            long p = data.Seek(dlibMove, (SeekOrigin)dwOrigin);
            if (plibNewPosition != IntPtr.Zero) Marshal.WriteInt64(plibNewPosition, p);
        }

        public void SetSize(long libNewSize) { data.SetLength(libNewSize); }
        public void Revert() { }
        public void Clone(out IStream ppstm) { ppstm = new PrivateStream(streams, name, data.ToArray()); }
        public void CopyTo(IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten) { throw new NotSupportedException(); }
        public void LockRegion(long libOffset, long cb, int dwLockType) { }
        public void UnlockRegion(long libOffset, long cb, int dwLockType) { }
    }

    /// <summary>
    /// Hands a managed object out as a COM object, the way the host's objects reach an add-in:
    /// the runtime's COM wrapper around the object's COM interface. Where the runtime has no way
    /// to wrap it, the object itself is handed out.
    /// </summary>
    internal static class ComObject
    {
        /// <summary>
        /// A COM pointer to the object's interface that the runtime does not take for its own
        /// wrapper (a copy of the wrapper's interface record), so a caller gets a COM object.
        /// </summary>
        internal static IntPtr Pointer(object target, Type comInterface)
        {
            IntPtr wrapper = Marshal.GetComInterfaceForObject(target, comInterface);
            IntPtr copy = Marshal.AllocHGlobal(2 * IntPtr.Size);
            Marshal.WriteIntPtr(copy, Marshal.ReadIntPtr(wrapper));
            Marshal.WriteIntPtr(copy, IntPtr.Size, Marshal.ReadIntPtr(wrapper, IntPtr.Size));
            return copy;
        }

        internal static object Wrap(object target, Type comInterface)
        {
            Type proxyType = typeof(object).Assembly.GetType("Mono.Interop.ComInteropProxy");
            if (proxyType == null) return target;
            IntPtr unknown = Pointer(target, comInterface);
            object proxy = proxyType.GetMethod("GetProxy", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { unknown, comInterface });
            return ((System.Runtime.Remoting.Proxies.RealProxy)proxy).GetTransparentProxy();
        }
    }
}

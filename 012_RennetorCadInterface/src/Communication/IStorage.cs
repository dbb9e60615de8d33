/*
 * Declares the COM storage interface for .NET interop, so a document's private storage can be
 * opened and written through it. Each call hands its result back through an out parameter. Because
 * PreserveSig is not set, a failing HRESULT surfaces as a COMException.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Rennetor.BidirectionalBase.Communication
{
    /// <summary>
    /// The COM structured storage interface (ole32), up to Commit, as a document's private storage
    /// hands it out. The slots keep the interface's order.
    /// </summary>
    [ComImport, Guid("0000000b-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IStorage
    {
        /// <summary>
        /// grfMode takes STGM access and sharing flags, and both reserved arguments should be zero.
        /// </summary>
        void CreateStream([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, uint grfMode, uint reserved1, uint reserved2, out IStream ppstm);
        /// <summary>
        /// reserved1 is pointer-sized, so callers pass IntPtr.Zero rather than 0.
        /// </summary>
        void OpenStream([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, IntPtr reserved1, uint grfMode, uint reserved2, out IStream ppstm);
        void CreateStorage([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, uint grfMode, uint reserved1, uint reserved2, out IStorage ppstg);
        void OpenStorage([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, IStorage pstgPriority, uint grfMode, IntPtr snbExclude, uint reserved, out IStorage ppstg);
        void CopyTo(uint ciidExclude, IntPtr rgiidExclude, IntPtr snbExclude, IStorage pstgDest);
        void MoveElementTo([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, IStorage pstgDest, [MarshalAs(UnmanagedType.LPWStr)] string pwcsNewName, uint grfFlags);
        /// <summary>
        /// grfCommitFlags takes STGC values.
        /// </summary>
        void Commit(uint grfCommitFlags);
    }
}

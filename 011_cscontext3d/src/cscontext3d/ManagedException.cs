namespace cscontext3d
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Exception carrying messages reported by native code.
    /// </summary>
    public class ManagedException : Exception, IDisposable
    {
        /// <summary>
        /// The five lists are parallel. Index i in each list describes the same tracked exception,
        /// so they must always have the same length.
        /// </summary>
        private List<string> m_messages;
        private List<List<System.Tuple<string, string>>> m_parameters;
        private List<string> m_details;
        private List<string> m_files;
        private List<string> m_lines;

        public unsafe ManagedException(SByte *msg_)
        {
            m_messages = new List<string>(1);
            m_parameters = new List<List<System.Tuple<string, string>>>(1);
            m_details = new List<string>(1);
            m_files = new List<string>(1);
            m_lines = new List<string>(1);

            // Native code supplies only the message. The other lists get null placeholders so
            // their indexes stay aligned with m_messages. A null msg_ gives a null message.
            m_messages.Add(Marshal.PtrToStringAnsi((IntPtr)msg_));
            m_parameters.Add(null);
            m_details.Add(null);
            m_files.Add(null);
            m_lines.Add(null);
        }

        // True if this exceptions has no actual exception info, this is a
        // dummy exception.
        [return: MarshalAs(UnmanagedType.U1)]
        public bool empty()
        {
            // The constructor always allocates m_messages, so an instance built by it is never
            // empty.
            return m_messages == null;
        }

        /// <summary>
        /// Messages of the tracked exceptions, one per exception.
        /// </summary>
        public List<string> getMessages()
        {
            return m_messages;
        }

        /// <summary>
        /// Parameters associated with each of the exception messages.
        /// The outer list has one entry per tracked exception.
        /// </summary>
        public List<List<System.Tuple<string, string>>> getParams()
        {
            return m_parameters;
        }

        public List<string> getDetails()
        {
            return m_details;
        }

        /// <summary>
        /// Source files of the tracked exceptions, one per exception.
        /// </summary>
        public List<string> getFiles()
        {
            return m_files;
        }

        /// <summary>
        /// Source lines of the tracked exceptions, one per exception.
        /// </summary>
        public List<string> getLines()
        {
            return m_lines;
        }

        /// <summary>
        /// Returns a string reprentation of all exceptions tracked inside
        /// this ManagedException object.
        /// </summary>
        public override string ToString()
        {
            if (empty())
                return base.ToString();

            int nMessages = m_messages.Count;

            string message;

            message = "Exception:\n";
            message += base.ToString() + "\nMessages:";

            // Null entries concatenate as empty text. A constructor-built exception with message
            // "x" adds "\n\tx\n\tat , row , ()".
            for(int i = 0; i < nMessages; ++i)
            {
                message = message + "\n\t" + m_messages[i]
                    + "\n\tat " + m_files [i]
                    + ", row " + m_lines [i]
                    + ", (" + m_details [i] + ")";
            }

            return message;
        }

        /// <summary>
        /// Holds nothing native to release. Subclasses can override this.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

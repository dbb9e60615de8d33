/*
 * Attribute holding one string, which only its internal constructor sets and anyone can read.
 */
using System;

namespace IxteTia.XFiles.XML
{
    class TypeName : System.Attribute
    {
        internal TypeName(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Returns the Name.
        /// </summary>
        public string Name { get; private set; }
    }
}

/*
 * Binder used in .NET deserialization that maps stored type names onto this assembly's
 * DocumentDictionary, SelectionsDictionary and SelectionEntityObject.
 */
using System;
using System.Xml.Schema;
using System.Runtime.Serialization;

namespace Rennetor.CadInterface.Selections
{
    class CustomFormatter : SerializationBinder
    {
        /// <summary>
        /// Ignores assemblyName and matches by substring, so these types resolve whichever assembly
        /// or namespace wrote them. Any other name returns null, leaving the lookup to the
        /// formatter's default binding.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName.Contains("DocumentDictionary"))
            {
                return typeof(DocumentDictionary);
            }
            else if (typeName.Contains("SelectionsDictionary"))
            {
                return typeof(SelectionsDictionary);
            }
            else if (typeName.Contains("SelectionEntityObject"))
            {
                return typeof(SelectionEntityObject);
            }
            else
                return null;
        }
    }
}

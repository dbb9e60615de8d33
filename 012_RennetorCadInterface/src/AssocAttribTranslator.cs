using Inventor;

namespace Rennetor.CadInterface
{
    /// <summary>
    /// Reads the id that older link versions kept in an entity's attributes.
    /// </summary>
    public static class AssocAttribTranslator
    {
        public const string AttributeSetName = "RennetorAssoc";
        public const string AttributeName = "AssocId";

        /// <summary>
        /// The stored id, or -1 when the entity carries none.
        /// </summary>
        public static int GetAttrib(AttributeSets attributeSets)
        {
            foreach (AttributeSet set in attributeSets)
            {
                if (set.Name == AttributeSetName && set.NameIsUsed(AttributeName))
                {
                    return System.Convert.ToInt32(set[AttributeName].Value);
                }
            }
            return -1;
        }
    }
}

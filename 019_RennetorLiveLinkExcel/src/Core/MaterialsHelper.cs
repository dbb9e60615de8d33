using System.Linq;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Core
{
    /// <summary>
    /// Tags for new materials.
    /// </summary>
    public class MaterialsHelper : IMaterialsHelper
    {
        /// <summary>
        /// The root followed by the smallest number from 1 on that makes a tag not yet taken
        /// (mat1, mat2, ...).
        /// </summary>
        public string UniqueTag(string root, string[] materialtags)
        {
            var n = 1;
            while (materialtags.Contains(root + n))
            {
                n++;
            }
            return root + n;
        }
    }
}

/*
 * Holds one model input entry as plain string properties, each null until set, since the empty
 * constructor assigns none.
 */
namespace Rennetor.LiveLink.Excel.Core
{
    public class ModelInputData
    {
        public ModelInputData()
        {
        }

        public string ModelInput { get; set; }
        public string NameOrVariable { get; set; }
        public string Unit { get; set; }
        public string ApiName { get; set; }
        public string Argument { get; set; }
        public string LocalProperty { get; set; }
        public string DisplayName { get; set; }
    }
}

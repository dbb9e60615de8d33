/*
 * Stores the InventorInterface passed to the constructor, unchecked, and returns it through the
 * get-only Addin property.
 */
namespace Rennetor.CadInterface
{
    public class AddinWrapper
    {
        private InventorInterface _Addin;

        public AddinWrapper(InventorInterface addin) {
            _Addin = addin;
        }

        public InventorInterface Addin {
            get { return _Addin; }
        }
    }
}

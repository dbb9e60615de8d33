using System;
 
namespace IxteTia.XFiles
{
    /**
     * Selects every node and performs an empty action on it, so a model tree
     * only gets traversed without any action.
     */
    public class XNodeSelectAllHandler : XNodeSelectHandler
    {
        public override bool doSelect(String xFileTag)
        {
            return true;

        }

        /// <summary>
        /// Empty on purpose: every node is selected, but nothing is done to it.
        /// </summary>
        public override void selectAction(String xFileTag)
        {

        }
    }
}

using System;

namespace IxteTia.XFiles
{
    /**
     * An instance of a subclass of this class defines what to do for each
     * node visited by the X class's 'iterateXFile' method; cf. the definitions and
     * comments below.
     */
    public abstract class XNodeSelectHandler
    {
        /**
         * This node handler method returns true if the node's associated
         * action should be invoked.
         * 
         * param xFileTag The X tag of the visited node.
         * 
         * return True if the node's action is to be invoked; false otherwise.
         */
        public abstract bool doSelect(String xFileTag);

        /**
         * This node handler method invokes the action on the node.
         * If you need XCOntext or XDialog in the action, you can construct the XCOntext and XDialog
         * and add them to XNodeSelectHandler as its field.
         * 
         * param xFileTag The X tag of the visited node.
         */
        public abstract void selectAction(String xFileTag);

        /**
         * This node handler method returns true if any childs of this node of this
         * node are to be visited.
         * 
         * The method only applies to parental constructs; that is, to nodes in the
         * X file that have corresponding child nodes; in other words, to tags that
         * are not leaf tags.
         * 
         * param xFileTag The X tag of the visited node.
         * 
         * return True if children of parental construct should be visited.
         */
        public virtual bool selectChildren(string xFileTag)
        {
            // By default every parental node's children are visited.
            return true;
        }
    }
}

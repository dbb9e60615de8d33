/*
 * Builds a loop command that names a list by its model and object IDs and asks for one item,
 * passing the list's original size along.
 */
using Rennetor.Command;

namespace VelteLix.Engine
{
    class ListIteratorCommand<T> : BridgeCommand
    {
        internal ListIteratorCommand(ModelEntityListImpl<T> list, int origSize, int item)
            : base(BridgeCommand.CommandType.LOOP)
        {
            AddParameter("ModelID", list.ModelID);
            AddParameter("ObjectID", list.ObjectID);
            AddParameter("OrigSize", origSize);
            AddParameter("Item", item);
        }

        public override bool IsAPICommand()
        {
            return true;
        }
    }
}

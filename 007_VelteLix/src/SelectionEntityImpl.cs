/*
 * Adds a no-argument selection call that asks the engine for the entity's selection and casts the
 * reply to LocalSelection.
 */
using System;
using VelteLix.Engine;

namespace VelteLix
{
    public class SelectionEntityImpl : ModelEntityImpl, SelectionEntity
    {
        internal SelectionEntityImpl(int ModelID, int ObjectID, int[] ObjectLocation)
            : base(ModelID, ObjectID, ObjectLocation)
        { }

    public VelteLix.LocalSelection selection() {
      	return (VelteLix.LocalSelection) APIEngine.RunMethod(this, "selection", new Object[]{});
    }
    }
}

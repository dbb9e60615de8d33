using System.Linq;
using MineLia;
using MineLia.Controls;
using Rennetor.NData;

namespace IxteTia.ControlsImpl
{
    /// <summary>
    /// Turns the server's perspective into a definition for the view: its type comes from the
    /// perspective id, its layout's groups (the editor area with its singleton views, the panes of
    /// views) and their sizes from the perspective's groups.
    /// </summary>
    public static class PerspectiveFactory
    {
        public static PerspectiveDefinition createPerspectiveDefinition(NPerspective perspective)
        {
            PerspectiveDefinition definition = new PerspectiveDefinition { Type = PerspectiveUtil.String2Type(perspective.PerspectiveID) };
            foreach (NPerspectiveGroup nGroup in perspective.Groups)
            {
                AbstractPerspectiveObjectGroup group = nGroup.EditorArea
                    ? new PerspectiveObjectEditorArea { SingletonViews = nGroup.SingletonViews.Select(v => new PerspectiveObjectView(v)).ToArray() }
                    : (AbstractPerspectiveObjectGroup)new PerspectiveObjectGroup();
                group.Views.AddRange(nGroup.Views.Select(v => new PerspectiveObjectView(v)));
                nGroup.AbsoluteSize.CopyTo(group.AbsoluteSize, 0);
                nGroup.RelativeSize.CopyTo(group.RelativeSize, 0);
                definition.Data.Groups.Add(group);
            }
            return definition;
        }
    }
}

namespace Rennetor.CadInterface.Selections
{
    /// <summary>
    /// Kind of a selected entity; the values are SelectionEntityObject's constants.
    /// </summary>
    public enum SelectionEntityType
    {
        UnknownSelection = SelectionEntityObject.UNKNOWN,
        VertexSelection = SelectionEntityObject.VERTEX,
        EdgeSelection = SelectionEntityObject.EDGE,
        FaceSelection = SelectionEntityObject.FACE,
        BodySelection = SelectionEntityObject.BODY,
        ComponentSelection = SelectionEntityObject.COMPONENT,
        ObjectSelection = SelectionEntityObject.OBJECT
    }
}

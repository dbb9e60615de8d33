namespace IxteTia.Controls
{
    /// <summary>
    /// The optional code editor (loaded from its own library, built with the main window): it
    /// follows the server's method editor changes and commands.
    /// </summary>
    public interface ICodeEditorModel
    {
        void ApplyChanges(object methodEditor);

        void ApplyCommand(string viewTag, string pathTag, string value);

        void SetIsUndoRedoOperation(bool isUndoRedo);

        void Dispose();
    }
}

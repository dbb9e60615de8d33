namespace IxteTia.XFiles
{
    /// <summary>
    /// An automatic model of the develop tab's menu, played as an X: the server holds the steps of
    /// each model and runs them for the action named after the type (in lower case, as the menu
    /// item is named).
    /// </summary>
    public class XDevAction : X
    {
        public enum Type
        {
            MESH1DSEGMENT,
            MESHRECTCIRCLE,
            MESHBLOCKCONE,
            POISSON1DSEGMENT,
            POISSONRECTCIRCLE,
            POISSONBLOCKCONE
        }

        private readonly Type type;

        public XDevAction(Type type)
        {
            this.type = type;
        }

        public override void Run()
        {
            action(type.ToString().ToLowerInvariant());
        }
    }
}

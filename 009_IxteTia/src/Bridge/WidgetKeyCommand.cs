/*
 * Sends a WIDGET_KEY command with the widget tag, view, key code and pressed state; a caller may
 * also attach a widget value update to the same command.
 */
namespace IxteTia.Bridge
{
    /// <summary>   Widget event. </summary>
    public class WidgetKeyCommand : MainWindowCommand
    {
        public WidgetKeyCommand(MainWindow mainWindow, string tag, string viewTag, int key, bool pressed)
            : base(mainWindow, Rennetor.Command.BridgeCommand.CommandType.WIDGET_KEY)
        {
            AddParameter("Tag", tag);
            AddParameter("View", viewTag);
            AddParameter("Key", key);
            AddParameter("Pressed", pressed);
        }

        public void AddUpdateWidgetValue(Rennetor.NData.NWidgetChange.WidgetType widgetType, string value)
        {
            // The widget type is sent by its enum name as a string.
            AddParameter("UpdateWidgetType", widgetType.ToString());
            AddParameter("UpdateWidgetValue", value);
        }
    }
}

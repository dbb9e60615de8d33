using Rennetor.Command;

namespace IxteTia.Bridge {

    /// <summary>
    /// Command sent from the client to the server when a method
    /// has been executed. A XDocGenCommand is always sent when an 
    /// app method has run in the GUI, iihc.
    /// </summary>
    public class XDocGenCommand : MainWindowCommand {

        /// <summary>
        /// Constructor. Used when a method has been executed in the
        /// Method editor or Methods &amp; Variables and may result in
        /// updated documentation for functions. In particular when a
        /// function has been called that calls mphdoc (implementation of
        /// ft IhcMenu::ft_mphdoc()). 
        /// </summary>
        /// <param name="mainWindow">Main window</param>
        public XDocGenCommand(MainWindow mainWindow) : base(mainWindow, BridgeCommand.CommandType.XDOCGEN) {
            // "SkipDoc" is sent only when true, so a missing key means documentation should be
            // generated.
            if (mainWindow.SkipDoc) {
                AddParameter("SkipDoc", true);
            }
        }

        /// <summary>
        /// Constructor used when a method has been executed and needs
        /// update of the documentation for the built in functions.
        /// In particular when a function has been called that calls mphdoc 
        /// (implementation of ft IhcMenu::ft_mphdoc())
        /// </summary>
        /// <param name="mainWindow">Main window</param>
        /// <param name="method">method.</param>
        public XDocGenCommand(MainWindow mainWindow, string method) : base(mainWindow, BridgeCommand.CommandType.XDOCGEN) {
            AddParameter("Method", method);
            if (mainWindow.SkipDoc) {
                AddParameter("SkipDoc", true);
            }
        }

        /// <summary>
        /// Constructor used when a method has been executed and needs
        /// update of the documentation for the built in functions that
        /// in some cases opens a method editor to show the result.
        /// In particular when a function has been called that calls mphdoc 
        /// (implementation of ft IhcMenu::ft_mphdoc())
        /// </summary>
        /// <param name="mainWindow">Main window</param>
        /// <param name="method">method.</param>
        /// <param name="inDialog">inDialog.</param>
        public XDocGenCommand(MainWindow mainWindow, string method, bool inDialog) : base(mainWindow, BridgeCommand.CommandType.XDOCGEN) {
            AddParameter("Method", method);
            // "InDialog" is likewise sent only when true.
            if (inDialog) {
                AddParameter("InDialog", true);
            }
            if (mainWindow.SkipDoc) {
                AddParameter("SkipDoc", true);
            }
        }
    }
}

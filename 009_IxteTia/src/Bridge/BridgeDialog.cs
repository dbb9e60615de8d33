/*
 * Turns one server NDialog into a response object that the caller converts into a reply command.
 * ShowDialog checks the dialog's runtime type, shows the matching window or message box under the
 * given owner, and wraps the answer. When XPlayer.XModality is set, no window is shown. Message
 * and error dialogs are then only logged. Question, request, file and directory dialogs take their
 * answers from preset values read through X. If such a value was not set, the response carries an
 * exception, and the dialog manager rethrows it after sending the reply.
 */
using System;
using System.Windows;

using Rennetor.NData;
using Rennetor.Logging;
using RallaVik;

using IxteTia.XFiles;
using IxteTia.Util;
using Rennetor.Command;
using Communication;

namespace IxteTia.Bridge
{
	public class BridgeDialog
    {
        private readonly NDialog dialog;
        private readonly Window owner;
        private readonly MainWindow mainWindow;

        public BridgeDialog(NDialog dialog, MainWindow mainWindow, Window owner)
        {    
            this.dialog = dialog;            
            this.mainWindow = mainWindow;
            this.owner = owner;   
        }

        public IBridgeDialogResponse ShowDialog()
        {
            if (dialog == null)
            {
                throw new CsException("BridgeDialog NDialog member is null.");
            }

            // Message dialogs need no answer, so both the shown and the suppressed path return an
            // EmptyDialogResponse.
            if (dialog is NMessageDialog)
            {
                NMessageDialog msgDialog = (NMessageDialog)dialog;
                if (XPlayer.XModality)
                {
                    Logger.Log("Suppressed message dialog with message '" + msgDialog.Message + "'.");
                }
                else
                {
                    DialogUtil.ShowMessageDialog(msgDialog, owner);
                }

                // empty response
                return new EmptyDialogResponse();
            }
            else if (dialog is NErrorDialog)
            {
                NErrorDialog errorDialog = (NErrorDialog)dialog;
                if (XPlayer.XModality)
                {
                    Logger.Log("Suppressed error dialog with message '" + errorDialog.Exception.Message + "'.");
                }
                else
                {
                    // The NErrorDialog's exception is converted by CommandUtil.createException,
                    // and the error window is shown through the main view under the given owner.
                    ErrorDialog ed = new ErrorDialog(Communication.Communication.CommandUtil.createException(errorDialog.Exception));
                    ed.MainWindow = mainWindow;
                    ed.Owner = owner;
                    mainWindow.MainView.ShowDialog(ed);
                }

                // empty response
                return new EmptyDialogResponse();
            }
            else if (dialog is NQuestionDialog)
            {
                NQuestionDialog questionDialog = (NQuestionDialog)dialog;
                
                // result stays None when no branch below sets it, for example when an auto-answer
                // matches no listed button.
                MessageBoxResult result = MessageBoxResult.None;
                bool showOptOut = false;
                if (XPlayer.XModality)
                {
                    // The auto-answer is upper-cased as a whole, so every comparison below is made
                    // against the upper-cased text, including any ";..." suffix.
                    string xCommand = X.GetAutoAnswer().ToUpper();
                    if (xCommand.Equals("MISSINGAUTOANSWER"))
                    {
						CsException ex = new CsException("#setAutoAnswer X-command missing.");
						ex.AddParameterPair("#Dialog title", questionDialog.Title);
						ex.AddParameterPair("#Question", questionDialog.Question);

                        // With no preset answer, the dialog's escape answer is still returned as
                        // the reply, together with an exception for the caller to rethrow.
                        return new QuestionDialogResponse(questionDialog.EscapeAnswer, ex);
                    }

                    // "YES;TRUE" splits into ["YES","TRUE"]. The first part picks the button, and
                    // a second part, if present, sets the opt-out flag.
                    string[] selections = xCommand.Split(';');                    
                    switch (selections[0])
                    {
                        case "YES":
                            result = MessageBoxResult.Yes;
                            break;
                        case "NO":
                            result = MessageBoxResult.No;
                            break;
                        case "OK":
                            result = MessageBoxResult.OK;
                            break;
                        case "CANCEL":
                            result = MessageBoxResult.Cancel;
                            break;
                        default:
                            if (questionDialog.IsCustomDialog())
                            {
                                // A button at position 0, 1 or 2 maps to Yes, No or Cancel, so
                                // this mapping covers at most three custom button names.
                                MessageBoxResult[] results = { MessageBoxResult.Yes, MessageBoxResult.No, MessageBoxResult.Cancel };
                                for (int i = 0; i < questionDialog.ButtonNames.Length; ++i)
                                {
                                    // Each button name is compared with the whole upper-cased
                                    // auto-answer, not only the part before ';', and the first
                                    // match wins.
                                    if (questionDialog.ButtonNames[i].Equals(xCommand))
                                    {
                                        result = results[i];
                                        break;
                                    }
                                }
                            }
                            break;
                    }

                    if (selections.Length > 1)
                        showOptOut = bool.Parse(selections[1]);
                }
                else if (questionDialog.ShowOptOut)
                {
                    // Item1 is the chosen button and Item2 is the opt-out flag returned by the
                    // dialog.
                    Tuple<MessageBoxResult , bool> t = DialogUtil.ShowQuestionOptionDialog(questionDialog, owner);
                    result = t.Item1;
                    showOptOut = t.Item2;
                }
                else
                {
                    result = DialogUtil.ShowQuestionDialog(questionDialog, owner);
                }

                // The reply starts as the enum name, for example "Yes". Custom dialogs map it
                // through GetCustomResult, and opt-out dialogs append the flag, giving for example
                // "Yes;false".
                string reply = result.ToString();
                if (questionDialog.IsCustomDialog())
                {
                    reply = questionDialog.GetCustomResult(reply);
                }

                if (questionDialog.ShowOptOut)
                    reply = reply + ";" + showOptOut.ToString().ToLower();

                // Send result back to client
                return new QuestionDialogResponse(reply);
            }
            else if (dialog is NRequestDialog)
            {
                string reply;                
                if (XPlayer.XModality)
                {
                    // In X mode the preset request answer is sent as it is; the sentinel text
                    // means that no answer was set.
                    reply = X.GetRequestAutoAnswer();
                    if (reply.Equals("MISSINGREQUESTAUTOANSWER"))
                    {
                        return new RequestDialogResponse(new CsException("#setRequestAutoAnswer X-command missing."));
                    }
                }
                else
                {
                    var requestDialog = dialog as NRequestDialog;
                    reply = DialogUtil.ShowRequestDialog(requestDialog, owner); 
                }
                return new RequestDialogResponse(reply);
            }

            else if (dialog is NFileDialog)
            {                
                string reply;
                
				if (XPlayer.XModality)
                {
                    // File and directory dialogs both read the same preset file chooser response
                    // and check it against the same sentinel.
                    reply = X.GetFileChooserResponse();
                    if (reply.Equals("MISSINGFILECHOOSERRESPONSE"))
                    {
                        return new FileDialogResponse(new CsException("#setFileChooserResponse X-command for specifying file path missing."));
                    }
                }
                else
                {
                    reply = DialogUtil.ShowFileDialog((NFileDialog)dialog, owner);
                }

                return new FileDialogResponse(reply);
            }
            else if (dialog is NDirectoryDialog)
            {
                string reply;

                if (XPlayer.XModality)
                {
                    reply = X.GetFileChooserResponse();
                    if (reply.Equals("MISSINGFILECHOOSERRESPONSE"))
                    {
                        return new DirectoryDialogResponse(new CsException("#setFileChooserResponse X-command for specifying directory path missing."));
                    }
                }
                else
                {
                    reply = DialogUtil.ShowDirectoryDialog((NDirectoryDialog)dialog, owner);
                }

                return new DirectoryDialogResponse(reply);
            }

            // Only the NDialog subtypes handled above are supported; any other subtype throws.
            throw new NotImplementedException("No show-dialog support implemented for NDialog type '" + dialog.GetType().Name + "'.");
        }       
	}
}

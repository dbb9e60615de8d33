using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

using Rennetor.Command;
using Rennetor.CommunicationUtil;

using IxteTia.Util;

namespace IxteTia.Bridge
{
    public class MainWindowClipBoardCommand : MainWindowCommand
    {
        /// <summary>
        /// Holds the serialized clipboard text. It is only set when the text was recognised, so
        /// GetAttachmentBlock fails when no attachment was added.
        /// </summary>
        private MemoryStream mem;

        /// <summary>
        /// A regex to find pasted XMI EMF content that is wrapped within an xmi element.
        /// </summary>
        private static Regex pasteEmfXmiPattern = new Regex( "xmi:XMI xmi:version=\"[\\d\\.]+\"[^>]*>\\s*" );

        /// <summary>
        /// this pattern helps to make sense that the first element is a PasteEMF compatible element 
        /// even if there is no xmi element. 
        /// </summary>
        private static Regex firstPasteEmfElementPattern = new Regex( "com\\.rennetor\\.mph(\\.\\w+)*-v\\d+:\\w+ xmi:version=\"[\\d\\.]+\"[^>]*>\\s*" );

        /// <summary>
        /// this pattern helps to distinguish PasteEMF copy content from standard XMI
        /// by testing the first XML element after the xmi element.
        /// </summary>
        private static Regex firstPasteEmfXmiElementPattern = new Regex( "com\\.rennetor\\.mph(\\.\\w+)*-v\\d+:\\w+ [^>]*>\\s*" );

        public MainWindowClipBoardCommand(MainWindow mainWindow, CommandType type) : base(mainWindow, type) {}

        /// <summary>
        /// Clipboard failures are ignored, so the command is sent without an attachment.
        /// </summary>
        protected void AddClipBoardText()
        {
            try 
            {
                string text = System.Windows.Clipboard.GetText();
                if ( isCopyPasteXML( text ) ) 
                {
                    // Add ClipBoardText as a string attachment
                    AddAttachment("ClipBoardText");
                    mem = new MemoryStream();
                    // The payload is a 0x01 marker byte followed by the serialized string.
                    // ClipBoardSize counts both.
                    mem.WriteByte(0x01);
                    DataTypeSerializer.writeString(mem, text); // including unicode
                    mem.Position = 0;
                    AddParameter("ClipBoardSize", (double)mem.Length);
                }
            }
            catch (System.Exception) { /* ignore */ }
        }

        /// <summary>
        /// Returns the next chunk of at most blockSize bytes and moves the stream position forward.
        /// Once the data is used up it returns empty arrays.
        /// </summary>
        public override byte[] GetAttachmentBlock(string tag, int blockSize)
        {
            long remainSize = mem.Length - mem.Position;
            int curBlockSize = (remainSize > blockSize) ? blockSize : (int)remainSize;

            byte[] buffer = new byte[curBlockSize];
            mem.Read(buffer,0,curBlockSize);

            return buffer;
        }

        /// <summary>
        /// Looks at the element names that follow the XML declaration. It returns true for
        /// CopiedObjects, for a PasteEMF element after an xmi:XMI element, or for a PasteEMF root
        /// element.
        /// </summary>
        private bool isCopyPasteXML(string text)
        {
            if ( text == null || !text.StartsWith("<?xml ") ) 
            {
                return false;
            }

            int startPos = 1;
            int endPos = text.IndexOf('<', startPos);
            bool xmi = false;

            while ( endPos >= 0 ) 
            {
                startPos = endPos + 1;
                endPos = text.IndexOf('<', startPos);
                // When no further '<' exists, endPos is -1 and Substring throws. The caller's
                // catch then treats the text as not recognised.
                string elementName = text.Substring(startPos, endPos - startPos);

                if ( !elementName.StartsWith("?") )  // Skip XML version info
                {
                    if ( elementName.StartsWith("CopiedObjects>")) // pre PasteEMF
                    {
                        return true;
                    } 
                    else if ( pasteEmfXmiPattern.IsMatch( elementName ) ) 
                    {
                        xmi = true;
                    } 
                    else if ( xmi && firstPasteEmfXmiElementPattern.IsMatch( elementName ) ) // PasteEMF
                    {
                        return true;
                    } 
                    else if ( firstPasteEmfElementPattern.IsMatch( elementName ) ) 
                    {
                        //  File format 4.3 root po2 element
                        return true;
                    } else 
                    {
                        // Stops at the first element that is not recognised, so only the leading
                        // elements decide the result.
                        break; // end of search for element names
                    }
                }
            }

            return false;
        }
    }
}

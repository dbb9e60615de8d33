using System.Collections.Generic;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// The XML of each dynamic menu, keyed by the menu's control id; a menu not built yet is empty.
    /// </summary>
    public class DynamicMenuContent
    {
        private readonly Dictionary<string, string> _Content = new Dictionary<string, string>();

        public string this[string controlId]
        {
            get
            {
                string content;
                return _Content.TryGetValue(controlId, out content) ? content : string.Empty;
            }
            set { _Content[controlId] = value; }
        }
    }
}

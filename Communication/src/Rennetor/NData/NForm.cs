using System.Collections.Generic;

namespace Rennetor.NData
{
    /// <summary>
    /// A form: its sections, and whether the client builds it before it is shown.
    /// </summary>
    public class NForm : NAbstractContainer
    {
        /// <summary>
        /// "True" when the form is built ahead.
        /// </summary>
        public string Preload { get; set; }

        public List<NSection> Sections { get; set; }
    }
}

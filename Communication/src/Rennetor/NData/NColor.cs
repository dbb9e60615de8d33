using System;

namespace Rennetor.NData
{
    /// <summary>
    /// A colour: a resource by name, a system colour by type, or else its components (0-255).
    /// </summary>
    public class NColor
    {
        public enum SystemType
        {
            TEXT_SYSCOLOR,
            TEXTINACTIVE_SYSCOLOR,
            Text,
            TextDisabled
        }

        public string Name { get; set; }

        public string Type { get; set; }

        public int Alpha { get; set; }

        public int Red { get; set; }

        public int Green { get; set; }

        public int Blue { get; set; }

        public SystemType SystemColorType()
        {
            return (SystemType)Enum.Parse(typeof(SystemType), Type);
        }
    }
}

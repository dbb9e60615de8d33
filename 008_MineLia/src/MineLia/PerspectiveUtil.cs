using System;

namespace MineLia
{
    public class PerspectiveUtil
    {
        /// <summary>
        /// The layouts of the main window's views.
        /// </summary>
        public enum PerspectiveType
        {
            defaultPerspective, UNIFIED, APPLICATION, fullwindow
        }

        /// <summary>
        /// The perspective the server names ("default", "unified", "application", "fullwindow",
        /// in any case); an unknown name gives the default perspective.
        /// </summary>
        public static PerspectiveType String2Type(String name)
        {
            PerspectiveType type;
            if (name != null && Enum.TryParse(name, true, out type) && Enum.IsDefined(typeof(PerspectiveType), type))
                return type;
            return PerspectiveType.defaultPerspective;
        }
    }
}

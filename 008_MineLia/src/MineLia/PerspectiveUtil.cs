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
    }
}

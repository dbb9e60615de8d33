namespace Rennetor.LiveLink.AutoCAD.Dwg
{
    public class Constants
    {
        /// <summary>
        /// When on, an export also copies the files it writes into a folder under
        /// LogPathResolver's path.
        /// </summary>
        public bool Logging
        {
            get { return false; }
        }
    }
}

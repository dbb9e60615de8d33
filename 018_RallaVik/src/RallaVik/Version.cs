namespace RallaVik
{
    /// <summary>
    /// The product's name and version as the client shows and reports them.
    /// </summary>
    public class Version
    {
        /// <summary>
        /// The product's name followed by the full version number.
        /// </summary>
        public static string GetFullName()
        {
            return "RENNETOR " + SystemUtil.GetFullVersionNumberString();
        }
    }
}

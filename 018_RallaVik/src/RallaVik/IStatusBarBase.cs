namespace RallaVik
{
    /// <summary>
    /// A status bar that an operation can take over.
    /// </summary>
    public interface IStatusBarBase
    {
        /// <param name="overrider">null gives the status bar back</param>
        void SetOverrider(IStatusBarOverrider overrider);
    }
}

namespace Rennetor.LiveLink.Excel.Core.Interfaces
{
    public interface IModelLibraryPathResolver
    {
        /// <summary>
        /// Sets the Default Library path. On OSX and Linux no path is needed and therefore it's set to the empty string.
        /// </summary>
        /// <param name="rennetorPath">The rennetor path.</param>
        void SetDefaultLibraryPath(string rennetorPath);
    }
}

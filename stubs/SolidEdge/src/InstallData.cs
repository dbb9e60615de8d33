// Stand-in for the Solid Edge API (not the real one): the install data, which tells the
// language Solid Edge was installed in. The host sets that language.
namespace SEInstallDataLib
{
    public interface ISEInstallData
    {
        /// <summary>The Windows language id (LCID) of the installation, 1033 for English (US).</summary>
        int GetLanguageID();
    }

    public class SEInstallDataClass : ISEInstallData
    {
        /// <summary>The installation's language id, as the installer would have recorded it.</summary>
        public static int LanguageID = 1033;

        public int GetLanguageID()
        {
            return LanguageID;
        }
    }
}

namespace RallaVik
{
    /// <summary>
    /// The user's preferences as the desktop reads them, from the preferences file of the
    /// settings folder (LightweightPreferences).
    /// </summary>
    public class Preferences
    {
        private static readonly Preferences instance = new Preferences();

        public static Preferences GetInstance()
        {
            return instance;
        }

        /// <returns>whether the preference is "on" or "true"; false when it is not set</returns>
        public bool GetBoolean(string name)
        {
            string value;
            return LightweightPreferences.getInstance(false).NameToValue.TryGetValue(name, out value) && (value == "on" || value == "true");
        }
    }
}

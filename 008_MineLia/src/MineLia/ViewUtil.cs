namespace MineLia
{
    public class ViewUtil
    {
        /// <summary>
        /// How a view is brought up: shown, selected, activated, with or without the focus.
        /// </summary>
        public enum ShowViewOperation
        {
            SHOW, SHOW_ONLY, SELECT, SHOW_AND_ACTIVATE, SHOW_WITH_FOCUS, SHOW_WITHOUT_FOCUS
        }
    }
}

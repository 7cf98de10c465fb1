namespace Garvanex.Views
{
    public class GarvanexMessageBoxViewModel
    {
        /// <summary>
        /// Standard: the system message box; Custom: the Garvanex box with a details pane.
        /// </summary>
        public enum MessageBoxMode
        {
            /// <summary>
            /// Standard is 0, so a mode left unset means the system box.
            /// </summary>
            Standard = 0,
            Custom
        }
    }
}

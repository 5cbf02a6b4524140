// Stand-in for the Acr.UserDialogs plug-in: only the loading notice the app calls.
// It keeps the notice's text; the phone stand-in (stubs/Phone) shows it.
namespace Acr.UserDialogs
{
    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        /// <summary>
        /// The text of the loading notice while it shows, else null.
        /// </summary>
        public string Loading { get; private set; }

        public void ShowLoading(string title)
        {
            Loading = title;
        }

        public void HideLoading()
        {
            Loading = null;
        }
    }
}

// Stand-in for Acr.UserDialogs.UserDialogs: its dialogs are printed on the text screen.
using Android.App;

namespace Acr.UserDialogs
{
    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; private set; }

        public static void Init(Activity activity)
        {
            Instance = new DialogosTexto();
        }
    }
}

/*
 * Shows and hides the Android soft keyboard for a view, using the InputMethodManager from
 * MainActivity.Current, so it can only run after the activity has been created.
 */
using Android.Content;
using Android.Views;
using Android.Views.InputMethods;

namespace RecitationHelperX.Droid
{
    public static class KeyboardManager
    {
        public static void ShowKeyboard(View view)
        {
            // ShowSoftInput acts on the view that holds focus, so focus is requested first.
            view.RequestFocus();
            InputMethodManager inputMethodManager = MainActivity.Current.GetSystemService(Context.InputMethodService) as InputMethodManager;
            inputMethodManager.ShowSoftInput(view, ShowFlags.Forced);
            inputMethodManager.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.ImplicitOnly);
        }
        public static void HideKeyboard(View view)
        {
            InputMethodManager inputMethodManager = MainActivity.Current.GetSystemService(Context.InputMethodService) as InputMethodManager;
            // Hiding goes by the view's window token, so the view need not hold focus.
            inputMethodManager.HideSoftInputFromWindow(view.WindowToken, HideSoftInputFlags.None);
        }
    }

}

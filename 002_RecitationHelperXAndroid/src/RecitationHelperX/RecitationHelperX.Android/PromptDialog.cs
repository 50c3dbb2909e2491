/*
 * Shows a native text-input dialog and returns its answer as a Task. The task gives the entered
 * text on accept, and null on the cancel button, the back key or a tap outside the dialog. A
 * TaskCompletionSource links the dialog callbacks to the awaiting caller, so the method returns at
 * once and the task completes later. Each exit path hides the keyboard before completing the task.
 */
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

using RecitationHelperX.Droid;
using RecitationHelperX.Utilities;

using Xamarin.Forms;

[assembly: Dependency(typeof(RecitationHelperX.Droid.PromptDialog))]
namespace RecitationHelperX.Droid
{
    public class PromptDialog : IPromptDialog
    {
        public Task<string> ShowAsync(string title, string defaultText, string accept, string cancel)
        {
            AlertDialog.Builder alert = new AlertDialog.Builder(MainActivity.Current);
            alert.SetTitle(title);

            EditText editText = new EditText(MainActivity.Current) { Text = defaultText };
            FrameLayout container = new FrameLayout(MainActivity.Current);
            float density = MainActivity.Current.Resources.DisplayMetrics.Density; // convert px values to dp values
            // This is 20 dp converted to pixels; a density of 2.0 gives 40 px.
            int margin = (int)(20 * density);
            container.SetPadding(margin, 0, margin, 0); // add horizontal padding
            container.AddView(editText);
            alert.SetView(container);

            var tcs = new TaskCompletionSource<string>();

            alert.SetPositiveButton(accept, (s, e) =>
            {
                KeyboardManager.HideKeyboard(editText);
                // Accept always yields a non-null string, so callers can tell an empty answer from
                // a cancel, which yields null.
                tcs.SetResult(editText.Text ?? string.Empty);
            });

            alert.SetNegativeButton(cancel, (s, e) =>
            {
                KeyboardManager.HideKeyboard(editText);
                tcs.SetResult(null);
            });

            AlertDialog dialog = alert.Show();
            dialog.CancelEvent += (s, e) => // the back key or a tap outside the dialog cancels it
            {
                KeyboardManager.HideKeyboard(editText);
                tcs.SetResult(null);
            };
            // The keyboard is opened once the dialog is shown, with focus on the edit text.
            KeyboardManager.ShowKeyboard(editText);
            return tcs.Task;
        }
    }
}

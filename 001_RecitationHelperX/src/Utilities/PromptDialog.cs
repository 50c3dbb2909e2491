/*
 * Shows a text prompt through the IPromptDialog that DependencyService returns once into a static
 * field, and returns that call's Task<string> directly.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RecitationHelperX.Utilities
{
    public static class PromptDialog
    {
        static IPromptDialog promptDialog = DependencyService.Get<IPromptDialog>();

        public static Task<string> ShowAsync(string title, string defaultText, string accept, string cancel)
        {
            return promptDialog.ShowAsync(title, defaultText, accept, cancel);
        }
    }
}

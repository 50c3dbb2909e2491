/*
 * Sends JavaScript evaluation on iOS and macOS through an event a platform handler can serve, and
 * uses the base WebView evaluation on every other platform.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RecitationHelperX.Controls
{
    public class WkWebView : WebView
    {
        public new event EvaluateJavaScriptDelegate EvaluateJavaScriptRequested;

        public new Task<string> EvaluateJavaScriptAsync(string script)
        {
            if (Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == "macOS")
            {
                // With no subscriber this returns a null task.
                return EvaluateJavaScriptRequested?.Invoke(script);
            }
            return base.EvaluateJavaScriptAsync(script);
        }
    }
}

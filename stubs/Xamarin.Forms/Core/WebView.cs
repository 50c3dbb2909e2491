// Stand-in for Xamarin.Forms' WebView: the page's HTML and scripts run in headless chromium (Debian's package),
// and answers come back as Android's WebView gives them.
using System;
using System.Threading.Tasks;
using PuppeteerSharp;

namespace Xamarin.Forms
{
    public abstract class WebViewSource
    {
    }

    public class HtmlWebViewSource : WebViewSource
    {
        public string Html { get; set; }
    }

    public class WebView : View
    {
        static readonly Lazy<Task<IBrowser>> browser = new Lazy<Task<IBrowser>>(LaunchAsync);

        WebViewSource source;
        Task<IPage> page;

        public WebViewSource Source
        {
            get => source;
            set
            {
                source = value;
                page = LoadAsync(((HtmlWebViewSource)value).Html);
            }
        }

        // One browser for the process, started on first use and ended with it.
        static async Task<IBrowser> LaunchAsync()
        {
            var launched = await Puppeteer.LaunchAsync(new LaunchOptions
            {
                Headless = true,
                ExecutablePath = "/usr/bin/chromium",
                Args = new[] { "--no-sandbox", "--disable-gpu", "--no-first-run", "--disable-background-networking", "--disable-component-update", "--disable-sync" }
            }).ConfigureAwait(false);
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => launched.Process.Kill();
            return launched;
        }

        async Task<IPage> LoadAsync(string html)
        {
            var newPage = await (await browser.Value.ConfigureAwait(false)).NewPageAsync().ConfigureAwait(false);
            await newPage.SetContentAsync(html).ConfigureAwait(false);
            return newPage;
        }

        // The script's value as JSON text with its outer quotes trimmed; null for null or undefined.
        public async Task<string> EvaluateJavaScriptAsync(string script)
        {
            var result = await (await page.ConfigureAwait(false)).EvaluateFunctionAsync<string>(
                "script => { const value = (0, eval)(script); return value === undefined || value === null ? null : JSON.stringify(value); }", script).ConfigureAwait(false);
            return result != null && result.Length > 1 && result[0] == '"' && result[result.Length - 1] == '"'
                ? result.Substring(1, result.Length - 2)
                : result;
        }
    }
}

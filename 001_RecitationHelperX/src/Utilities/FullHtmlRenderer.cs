/*
 * Builds the full practice page by filling an embedded HTML template with the current settings and
 * the rendered segments. Both templates are read once and cached in static fields. Each call
 * starts from the cached text and replaces, in order, the font size, the platform name, the
 * optional peek-answers CSS, the multi-column CSS or a false placeholder, and finally the content.
 */
using RecitationHelperX.Models;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RecitationHelperX.Utilities
{
    public static class FullHtmlRenderer
    {
        private static Settings settings = Settings.Current;
        private static string practiceHtmlTemplate = null;
        private static string multiColumnsCssTemplate = null;

        public async static Task<PracticeHtml> RenderAsync(string segmentsHtml)
        {
            if (practiceHtmlTemplate == null)
                practiceHtmlTemplate = await AssemblyResourceService.ReadTextAsync("StaticFiles.PracticeTemplate.html");

            var html = practiceHtmlTemplate;
            SetFontSize(ref html);
            SetPlatform(ref html);
            EnableCss("peek-answers", settings.PeekAnswersEnabled, ref html);

            if (settings.MultiColumnsEnabled)
            {
                if (multiColumnsCssTemplate == null)
                    multiColumnsCssTemplate = await AssemblyResourceService.ReadTextAsync("StaticFiles.MultipleColumnsTemplate.css");

                SetMultipleColumns(ref html);
            }
            else
            {
                // Without multiple columns, the placeholder becomes the literal text false.
                html = html.Replace("$MultiColumnsCssTemplate$", "false");
            }
            
            html = html.Replace("{{content}}", segmentsHtml);

            return new PracticeHtml
            {
                SegmentsHtml = segmentsHtml,
                FullHtml = html
            };
        }

        private static void SetFontSize(ref string html)
        {
            html = html.Replace("font-size: initial;", $"font-size: {settings.PracticeFontSize}px;");
        }

        private static void EnableCss(string cssKey, bool enabled, ref string html)
        {
            if (enabled)
            {
                html = html.Replace("/*" + cssKey + "*", string.Empty)
                    .Replace("*" + cssKey + "*/", string.Empty);
            }
        }

        private static void SetMultipleColumns(ref string html)
        {
            // A new Settings supplies the default font size, and the constants 854 and 1290 scale
            // by chosen size over default, with integer division. For example, a default of 18 and
            // a chosen size of 24 give start1 1138, start2 1720 and end2 1719.
            int defaultFontSize = new Settings().PracticeFontSize;

            int start1 = 854 * settings.PracticeFontSize / defaultFontSize;
            int start2 = 1290 * settings.PracticeFontSize / defaultFontSize;
            int end2 = start2 - 1;

            var css = multiColumnsCssTemplate
                .Replace("2start", start1.ToString())
                .Replace("2end", end2.ToString())
                .Replace("3start", start2.ToString());

            html = html.Replace(
                "<style id=\"styleMultiColumns\"></style>",
                "<style id=\"styleMultiColumns\">" + css + "</style>");
        }

        private static void SetPlatform(ref string html)
        {
            html = html.Replace("$Platform$", Device.RuntimePlatform);
        }
    }
}

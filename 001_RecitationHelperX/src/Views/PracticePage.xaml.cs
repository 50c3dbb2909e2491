/*
 * Shows a practice view of one recitation in a WebView, built from the practice mode chosen when
 * the page is created. The constructor stores the recitation, mode and random flag, then starts
 * rendering. Word and sentence modes split the plain text and blank segments using counts from the
 * settings, start-hint modes render each text line separately, and the custom mode renders blanks
 * marked in the content. Every path hands its HTML fragment to FullHtmlRenderer, and the full page
 * it returns becomes the WebView source.
 */
using RecitationHelperX.Models;
using RecitationHelperX.Splitters;
using RecitationHelperX.Utilities;

using System;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RecitationHelperX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PracticePage : ContentPage
    {
        Recitation recitation;
        PracticeMode practiceMode;
        bool random;
        static Settings Settings => Settings.Current;

        public PracticePage(Recitation recitation, PracticeMode practiceMode, bool random = false)
        {
            // The recitation becomes the binding context before InitializeComponent runs, so the
            // XAML bindings resolve against it.
            BindingContext = this.recitation = recitation;
            this.practiceMode = practiceMode;
            this.random = random;
            InitializeComponent();

            // Rendering starts here and finishes asynchronously, and only then is webViewPractice
            // given a source.
            RenderPracticeAsync();
        }

        async Task RenderPracticeAsync()
        {
            string renderedContent = null;

            if(practiceMode == PracticeMode.ByWord || practiceMode == PracticeMode.BySentence)
            {
                // The PracticeMode name is parsed as a SplitMode, so ByWord maps to
                // SplitMode.ByWord. Enum.Parse throws if SplitMode has no member of that name.
                var segments = RecitationSplitter.Split(recitation.PlainContent, recitation.Language, (SplitMode)Enum.Parse(typeof(SplitMode), practiceMode.ToString()));
                var renderer = new ClassicSegmentsRenderer(GetBlankSettings());
                renderedContent = renderer.Render(segments);
            }
            else if(practiceMode == PracticeMode.StartHintBySentence || practiceMode == PracticeMode.StartHintByParagraph)
            {
                ToolbarItems.Clear();
                // Each newline-separated line is split into sentences on its own, so sentences
                // never span lines. Joining the rendered lines with <br> keeps the line breaks.
                var segmentsLines = recitation.PlainContent.Split('\n')
                    .Select(p => RecitationSplitter.Split(p, recitation.Language, SplitMode.BySentence));
                var renderer = new StartHintSegmentsRenderer(recitation.Language, practiceMode);
                renderedContent = string.Join("<br>", segmentsLines.Select(sp => renderer.Render(sp)));
            }
            else if (practiceMode == PracticeMode.Custom)
            {
                ToolbarItems.Clear();
                var result = CustomBlanksRenderer.Render(recitation.Content);
                renderedContent = result.RenderedHtml;
                if (!result.IsAssignment)
                {
                    // The alert is deferred by a one-second timer, and returning false makes the
                    // timer fire only once.
                    Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                    {
                        DisplayAlert("提示", "未在此篇中找到自定义空。请先编辑此篇正文并设置自定义空。", "确定");
                        return false;
                    });
                }
            }

            // If the mode matches no branch above, renderedContent is still null when it is passed
            // here.
            var rendered = await FullHtmlRenderer.RenderAsync(renderedContent);
            webViewPractice.Source = new HtmlWebViewSource { Html = rendered.FullHtml };
        }

        /// <summary>
        /// Visible and blank counts come from per-language settings only for ByWord and BySentence.
        /// Other languages keep the default counts, and Random always comes from the constructor.
        /// </summary>
        BlankSettings GetBlankSettings()
        {
            var blankSettings = new BlankSettings { Random = random };

            if (practiceMode == PracticeMode.ByWord)
            {
                if (recitation.Language == RecitationLanguage.English)
                {
                    blankSettings.VisibleCount = Settings.EnglishVisibleWordCount;
                    blankSettings.BlankCount = Settings.EnglishBlankWordCount;
                }
                else if (recitation.Language == RecitationLanguage.Chinese)
                {
                    blankSettings.VisibleCount = Settings.ChineseVisibleWordCount;
                    blankSettings.BlankCount = Settings.ChineseBlankWordCount;
                }
            }
            else if (practiceMode == PracticeMode.BySentence)
            {
                if (recitation.Language == RecitationLanguage.English)
                {
                    blankSettings.VisibleCount = Settings.EnglishVisibleSentenceCount;
                    blankSettings.BlankCount = Settings.EnglishBlankSentenceCount;
                }
                else if (recitation.Language == RecitationLanguage.Chinese)
                {
                    blankSettings.VisibleCount = Settings.ChineseVisibleSentenceCount;
                    blankSettings.BlankCount = Settings.ChineseBlankSentenceCount;
                }
            }

            return blankSettings;
        }

        async void toolbarItemSwitch_Clicked(object sender, EventArgs e)
        {
            // Runs the switchBlanks script function inside the page loaded in the WebView.
            await webViewPractice.EvaluateJavaScriptAsync("switchBlanks()");
        }
    }
}

/*
 * Unit tests for the splitters, segment renderers, recitation repository, settings reset and
 * full-page renderer. Each test builds input, runs one component and compares a flattened string
 * or collection with the expected result. The tests that touch the repository, settings or
 * renderer first call User.Start, which gives the app a fresh home folder. The splitter and
 * segment-renderer tests call their components directly.
 */
using System.Collections.Generic;
using System.Linq;
using RecitationHelperX.Models;
using RecitationHelperX.Splitters;
using RecitationHelperX.Utilities;
using Xunit;

namespace RecitationHelperX.Tests
{
    // The rules that the jobs rest on, where the job tests don't reach them.
    public class RuleTests
    {
        /// <summary>
        /// Flattens segments so that text segments appear in brackets and the others appear as they
        /// are, so "a, b" split into a, ", " and b reads "[a], [b]".
        /// </summary>
        static string Show(List<Segment> segments) => string.Concat(segments.Select(s => s.IsText ? $"[{s.Content}]" : s.Content));

        [Fact]
        public void ChineseWordSplitterKeepsACharacterOutsideTheBmpWhole()
        {
            // 𬴂 lies outside the Basic Multilingual Plane, so it is two UTF-16 chars. It must come
            // back as one bracketed segment, while the full-width comma stays outside the
            // brackets.
            Assert.Equal("[俨][骖][𬴂][于][上][路]，[访]", Show(ChineseWordSplitter.Split("俨骖𬴂于上路，访")));
        }

        [Fact]
        public void EnglishWordSplitterKeepsApostrophesInWordsAndQuotesOutside()
        {
            // The apostrophe in It's stays inside the word. The single quotes, double quotes, em
            // dash and final mark all fall outside the bracketed words.
            Assert.Equal("[It's] '[fine]', [he] [said]. \"[Go]\"—[now]!", Show(EnglishWordSplitter.Split("It's 'fine', he said. \"Go\"—now!")));
        }

        [Fact]
        public void SentenceSplitterSplitsAtSentenceEndsAndKeepsSpaces()
        {
            // Commas, full stops and the full-width marks end text segments, and the newline and
            // indent survive as non-text between them.
            Assert.Equal("[One], [two]. [三]，[四]！\n  [Five] ", Show(SentenceSplitter.Split("One, two. 三，四！\n  Five")));
        }

        [Fact]
        public void ClassicSegmentsRendererCyclesOverTextSegmentsOnly()
        {
            // Builds seven one-character text segments, then inserts a newline segment after "3"
            // so that it falls inside a blank run.
            var segments = "1234567".Select(c => new Segment { Content = c.ToString(), IsText = true }).ToList();
            segments.Insert(3, new Segment { Content = "\n", IsText = false });
            var html = new ClassicSegmentsRenderer(new BlankSettings { VisibleCount = 2, BlankCount = 3 }).Render(segments);
            // The cycle has two visible and three blank segments: 1 and 2 are shown, 3, 4 and 5
            // are blanked, and 6 and 7 are shown. The newline renders as <br> and does not advance
            // the count, so 4 is still blank.
            Assert.Equal("<span>1</span><span>2</span><span class='blank'>3</span><br><span class='blank'>4</span><span class='blank'>5</span><span>6</span><span>7</span>", html);
        }

        [Fact]
        public void StartHintSegmentsRendererKeepsASurrogatePairOrALoneWord()
        {
            var chinese = new StartHintSegmentsRenderer(RecitationLanguage.Chinese, PracticeMode.StartHintBySentence);
            // In sentence mode the opening character stays visible, and the surrogate pair is
            // written whole as one numeric character reference before the blank span.
            Assert.Equal("&#183554;<span class='blank'>于上路</span> ", chinese.Render(SentenceSplitter.Split("𬴂于上路")));
            var english = new StartHintSegmentsRenderer(RecitationLanguage.English, PracticeMode.StartHintByParagraph);
            // In paragraph mode the lone opening word Stop stays visible, and the following
            // sentence is blanked as a whole.
            Assert.Equal("Stop. <span class='blank'>Go on</span> ", english.Render(SentenceSplitter.Split("Stop. Go on")));
        }

        [Fact]
        public async System.Threading.Tasks.Task RecitationRepositoryMovesACategoryToTheTopAndRegroupsInListOrderOnReload()
        {
            // The fresh home folder means the only existing recitation is the welcome one in 默认分类.
            new User().Start();
            await RecitationRepository.LoadAsync();
            foreach (var title in new[] { "乙二", "乙一", "甲一" })
                await RecitationRepository.SaveAsync(new Recitation { Title = title, Category = title.Substring(0, 1) });

            // After 乙 is moved onto 甲, there is one 甲 group with 乙's recitations ahead of 甲一, and
            // it sits above 默认分类.
            await RecitationRepository.MoveCategory("乙", "甲");
            Assert.Equal(new[] { "甲:乙一,乙二,甲一", "默认分类:欢迎使用《背诵助手》" }, Groups());

            // Reloading rebuilds the groups from the stored list order, so 甲一 comes first.
            await RecitationRepository.LoadAsync();
            Assert.Equal(new[] { "甲:甲一,乙一,乙二", "默认分类:欢迎使用《背诵助手》" }, Groups());

            // Moving a category onto itself leaves the grouping unchanged.
            await RecitationRepository.MoveCategory("甲", "甲");
            Assert.Equal(new[] { "甲:甲一,乙一,乙二", "默认分类:欢迎使用《背诵助手》" }, Groups());
        }

        /// <summary>
        /// Renders each group as "Category:title,title" so that whole groupings compare as strings.
        /// </summary>
        static IEnumerable<string> Groups() =>
            RecitationRepository.Groups.Select(g => g.Category + ":" + string.Join(",", g.Select(r => r.Title)));

        [Fact]
        public void SettingsResetKeepsTheWelcomeAndTipFlags()
        {
            new User().Start();
            // The settings object is captured before Reset. The assertions therefore show that
            // Reset changes this same instance rather than replacing Settings.Current.
            var settings = Settings.Current;
            settings.WelcomePageWatched = settings.CustomizeBlankTipShown = true;
            settings.PeekAnswersEnabled = false;
            settings.EnglishBlankSentenceCount = 5;

            Settings.Reset();

            Assert.True(settings.WelcomePageWatched && settings.CustomizeBlankTipShown);
            Assert.True(settings.PeekAnswersEnabled);
            // Peeking returns to enabled and the English blank sentence count returns to 1, while
            // both flags set above survive the reset.
            Assert.Equal(1, settings.EnglishBlankSentenceCount);
        }

        [Fact]
        public async System.Threading.Tasks.Task FullHtmlRendererFillsItsPlaceholdersWithColumnsOff()
        {
            new User().Start();
            Settings.Current.PeekAnswersEnabled = false;

            var html = (await FullHtmlRenderer.RenderAsync("<span>春</span>")).FullHtml;

            // The body tag carries the platform and the multi-column flag. The style block stays
            // empty while columns are off.
            Assert.Contains("<body data-platform=\"Android\" data-multi-columns=\"false\">", html);
            Assert.Contains("<style id=\"styleMultiColumns\"></style>", html);
            Assert.Contains("/*peek-answers*", html);
            Assert.Contains("<div id=\"content\"><span>春</span></div>", html);
        }
    }
}

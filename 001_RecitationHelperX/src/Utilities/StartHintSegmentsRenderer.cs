/*
 * Renders segments as HTML in which all text is blanked except a short starting hint. In sentence
 * mode every text segment keeps a hint. In paragraph mode only the first text segment in the list
 * keeps one, and later ones are fully blanked. Separators are HTML-encoded and never blanked.
 */
using RecitationHelperX.Models;
using RecitationHelperX.Splitters;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace RecitationHelperX.Utilities
{
    public class StartHintSegmentsRenderer
    {
        private const string blankFormat = "<span class='blank'>{0}</span>";
        private RecitationLanguage language;
        private PracticeMode practiceMode;

        public StartHintSegmentsRenderer(RecitationLanguage language, PracticeMode practiceMode)
        {
            this.language = language;
            this.practiceMode = practiceMode;
        }

        public string Render(List<Segment> segments)
        {
            var sb = new StringBuilder();
            foreach (var segment in segments)
            {
                // Paragraph mode finds the first text segment by reference among all segments. Any
                // mode other than the two hint modes leaves this false, so every text segment is
                // blanked.
                var isFirstTextSegment =
                    practiceMode == PracticeMode.StartHintBySentence ||
                    ((practiceMode == PracticeMode.StartHintByParagraph) &&
                     segment == segments.FirstOrDefault(s => s.IsText));
                if (segment.IsText)
                {
                    if (isFirstTextSegment)
                    {
                        if (language == RecitationLanguage.Chinese)
                        {
                            if (segment.Content.Length > 0)
                            {
                                // The Chinese hint is the first character, or the first two chars
                                // when they form a surrogate pair. For example, "床前明月光" shows 床
                                // and blanks 前明月光. Empty content emits nothing.
                                var length = char.IsHighSurrogate(segment.Content[0]) ? 2 : 1;
                                sb.Append(WebUtility.HtmlEncode(segment.Content.Substring(0, length)));
                                sb.AppendFormat(blankFormat, WebUtility.HtmlEncode(segment.Content.Substring(length)));
                            }
                        }
                        else if (language == RecitationLanguage.English)
                        {
                            // The English hint is the text up to the first space. For example,
                            // "The quick fox" shows The and blanks "quick fox", and a segment with
                            // no space stays fully visible.
                            var spaceIndex = segment.Content.IndexOf(' ');
                            if (spaceIndex > -1)
                            {
                                sb.Append(WebUtility.HtmlEncode(segment.Content.Substring(0, spaceIndex)));
                                sb.Append(' ');
                                sb.AppendFormat(blankFormat, WebUtility.HtmlEncode(segment.Content.Substring(spaceIndex + 1)));
                            }
                            else
                            {
                                sb.Append(WebUtility.HtmlEncode(segment.Content));
                            }
                        }
                    }
                    else
                    {
                        sb.AppendFormat(blankFormat, WebUtility.HtmlEncode(segment.Content));
                    }
                }
                else
                {
                    sb.Append(WebUtility.HtmlEncode(segment.Content));
                }
            }
            return sb.ToString();
        }
    }
}

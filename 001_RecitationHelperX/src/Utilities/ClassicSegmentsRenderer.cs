/*
 * Turns segments into HTML. Each text segment is wrapped in a span, some of them with the blank
 * class, and separators are encoded without a span, with newlines turned into <br>. Choosing
 * blanks is stateful: a counter or a first-segment flag advances on each text segment, so reusing
 * an instance carries the pattern on from where it stopped.
 */
using RecitationHelperX.Models;
using RecitationHelperX.Splitters;
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace RecitationHelperX.Utilities
{
    public class ClassicSegmentsRenderer
    {
        private static readonly Random random = new Random(DateTime.Now.Millisecond);

        private BlankSettings blankSettings;
        private int counter;
        private int singleGroupTotalCount;
        private bool isFirstSegment = true;

        public ClassicSegmentsRenderer(BlankSettings blankSettings)
        {
            this.blankSettings = blankSettings;
            singleGroupTotalCount = blankSettings.VisibleCount + blankSettings.BlankCount;
        }

        public string Render(List<Segment> segments)
        {
            var sb = new StringBuilder();
            foreach (var segment in segments)
            {
                var format = "{0}";
                if (segment.IsText)
                    format = IsBlank() ? "<span class='blank'>{0}</span>" : "<span>{0}</span>";
                    
                sb.AppendFormat(format, WebUtility.HtmlEncode(segment.Content).Replace("\n", "<br>"));
            }
            return sb.ToString();
        }

        private bool IsBlank()
        {
            if (blankSettings.Random)
            {
                // In random mode the first text segment is always visible, because the assignment
                // also evaluates to false and is returned as the result.
                if (isFirstSegment)
                    return isFirstSegment = false;

                return random.Next() % 2 == 0;
            }

            // Cycles through groups of VisibleCount + BlankCount segments. For example, 2 visible
            // and 1 blank gives visible, visible, blank, then repeats.
            return counter++ % singleGroupTotalCount >= blankSettings.VisibleCount;
        }
    }
}

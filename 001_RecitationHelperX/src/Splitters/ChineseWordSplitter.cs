/*
 * Splits text into one text segment per character and non-text segments for the punctuation,
 * spacing and newlines between those characters.
 */
using System.Collections.Generic;

namespace RecitationHelperX.Splitters
{
    public static class ChineseWordSplitter
    {
        /// <summary>
        /// Separators in both ASCII and full-width forms. Any other character, a Latin letter
        /// included, becomes its own text segment.
        /// </summary>
        static readonly string[] nonChineseCharacters = new string[]
        {
            " ", "　",
            ",", "，",
            ".", "。",
            "!", "！",
            ":", "：",
            ";", "；",
            "?", "？",
            "'", "‘", "’",
            "\"", "“", "”",
            "(", "（",
            ")", "）",
            "[", "【",
            "]", "】",
            "{", "}",
            "《", "》",
            "/", "\\", "、", "—",
            "\n"
        };

        /// <summary>
        /// The split gives runs of text characters. Each character is found in the remaining input,
        /// anything before it becomes a non-text segment, and the input is cut just past it. For
        /// example, "春眠，不觉" gives 春, 眠, "，" as non-text, then 不 and 觉.
        /// </summary>
        public static List<Segment> Split(string inputText)
        {
            var segments = new List<Segment>();
            var characterGroups = inputText.Split(
                EndsTool.DealWithSpaces(nonChineseCharacters),
                System.StringSplitOptions.RemoveEmptyEntries);

            foreach (var characterGroup in characterGroups)
            {
                for (var i = 0; i < characterGroup.Length; i++)
                {
                    // For CJK extensions characters in the Surrogate Pair Area.
                    var character = char.IsHighSurrogate(characterGroup[i]) ?
                        characterGroup.Substring(i++, 2) : characterGroup[i].ToString();
                        
                    var index = inputText.IndexOf(character);
                    if (index > 0)
                    {
                        var chunk = inputText.Substring(0, index);
                        segments.Add(new Segment { Content = chunk, IsText = false });
                    }
                    segments.Add(new Segment { Content = character, IsText = true });
                    inputText = inputText.Substring(index + character.Length);
                }
            }

            // Separators left after the last character end up as one final non-text segment.
            if (inputText != string.Empty)
                segments.Add(new Segment { Content = inputText, IsText = false });

            return segments;
        }
    }
}

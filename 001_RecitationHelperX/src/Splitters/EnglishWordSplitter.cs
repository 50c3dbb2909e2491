/*
 * Splits English text into word segments and the separator text between them. The split runs on
 * the input with one space appended, so a separator such as ". " can still match at the very end.
 * Each word is then found in the remaining unpadded input, any text before it becomes a non-text
 * segment, and the input is cut past the word.
 */
using System.Collections.Generic;

namespace RecitationHelperX.Splitters
{
    public static class EnglishWordSplitter
    {
        readonly static string[] englishWordEnds = new string[]
        {
            ", '", ", ",
            ". '", ". ", ".\n'", ".\n",
            "!", ":", ";",
            "?", " '", "\n'", "' ", "'\n'", "'\n",
            "',", "'.", "'!", "':", "';", "'?", "'\"",
            "‘", "’ ", "’\n'", "’\n", "’,", "’.", "’!", "’:", "’;", "’?", "’”",
            "\"", "“", "”",
            "(", ")",
            "—", "---", "--",
            " ", "\n"
        };

        public static List<Segment> Split(string inputText)
        {
            var segments = new List<Segment>();
            var characterGroups = (inputText + " ").Split(EndsTool.DealWithSpaces(englishWordEnds), System.StringSplitOptions.RemoveEmptyEntries);

            foreach (var characterGroup in characterGroups)
            {
                // For example, "Hi, you." gives Hi, then ", " as non-text, then you, and finally a
                // trailing "." as non-text.
                var index = inputText.IndexOf(characterGroup);
                if (index > 0)
                {
                    var chunk = inputText.Substring(0, index);
                    segments.Add(new Segment { Content = chunk, IsText = false });
                }
                segments.Add(new Segment { Content = characterGroup, IsText = true });
                inputText = inputText.Substring(index + characterGroup.Length);
            }

            if (inputText != string.Empty)
                segments.Add(new Segment { Content = inputText, IsText = false });

            return segments;
        }
    }
}

/*
 * Splits text into sentence-like pieces at commas, full stops, colons, semicolons, question and
 * exclamation marks and newlines in both scripts. Every separator is kept as a non-text segment,
 * so the output joins back into the input plus at most one appended space.
 */
using System.Collections.Generic;

namespace RecitationHelperX.Splitters
{
    public static class SentenceSplitter
    {
        readonly static string[] sentenceEnds = new string[]
        {
            ", ",
            ",'",
            ",\"",
            ",’",
            ",”",
            "，",
            ". ",
            ".'",
            ".\"",
            ".’",
            ".”",
            ".\n",
            "。",
            "!", "！",
            ":", "：",
            ";", "；",
            "?", "？",
            "\n"
        };

        public static List<Segment> Split(string inputText)
        {
            var segments = new List<Segment>();

            // The appended space lets ". " and ", " match at the very end of the text. It stays in
            // the output as part of the last non-text segment.
            if (!inputText.EndsWith(" "))
                inputText += " ";

            var sentences = inputText.Split(EndsTool.DealWithSpaces(sentenceEnds), System.StringSplitOptions.RemoveEmptyEntries);

            foreach (var sentence in sentences)
            {
                var index = inputText.IndexOf(sentence);
                if (index > 0)
                {
                    var chunk = inputText.Substring(0, index);
                    segments.Add(new Segment { Content = chunk, IsText = false });
                }

                // A lone space is not a separator, so pieces can start or end with ASCII or
                // full-width spaces. For example, "A, B" gives "B " as a piece, which becomes B
                // plus a trailing " " segment. The leading spaces segment may be empty.
                var sentenceTrimmed = sentence.Trim(' ', '　');
                // A piece made only of whitespace is kept whole as non-text.
                if (string.IsNullOrWhiteSpace(sentenceTrimmed))
                {
                    segments.Add(new Segment { Content = sentence, IsText = false });
                }
                else
                {
                    // Trim removes characters only from the ends, so this index equals the number
                    // of spaces stripped from the front.
                    var trimmedIndex = sentence.IndexOf(sentenceTrimmed);

                    var chunkSpaceBefore = sentence.Substring(0, trimmedIndex);
                    segments.Add(new Segment { Content = chunkSpaceBefore, IsText = false });

                    segments.Add(new Segment { Content = sentenceTrimmed, IsText = true });

                    var chunkSpaceAfter = sentence.Substring(trimmedIndex + sentenceTrimmed.Length);//由于换行符会合并到 sentence 上，故取值到 sentence 整体的末尾
                    segments.Add(new Segment { Content = chunkSpaceAfter, IsText = false });
                }
                inputText = inputText.Substring(index + sentence.Length);
            }

            if (inputText != string.Empty)
                segments.Add(new Segment { Content = inputText, IsText = false });

            return segments;
        }
    }
}

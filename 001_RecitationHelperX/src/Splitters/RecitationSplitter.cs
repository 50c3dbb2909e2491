/*
 * Chooses a splitter. ByWord uses the English or the Chinese splitter depending on the language,
 * while BySentence uses the same splitter for every language. Any other combination of mode and
 * language throws a plain Exception.
 */
using RecitationHelperX.Models;
using System;
using System.Collections.Generic;

namespace RecitationHelperX.Splitters
{
    public static class RecitationSplitter
    {
        public static List<Segment> Split(string content, RecitationLanguage language, SplitMode splitMode)
        {
            if (splitMode == SplitMode.ByWord)
            {
                if (language == RecitationLanguage.English)
                    return EnglishWordSplitter.Split(content);

                if (language == RecitationLanguage.Chinese)
                    return ChineseWordSplitter.Split(content);
            }
            else if (splitMode == SplitMode.BySentence)
            {
                return SentenceSplitter.Split(content);
            }

            throw new Exception();
        }
    }
}

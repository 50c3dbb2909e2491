/*
 * Enumerates the two ways text can be split: by word or by sentence.
 */
namespace RecitationHelperX.Splitters
{
    public enum SplitMode
    {
        ByWord,
        BySentence
    }
}

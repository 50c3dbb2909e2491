/*
 * Enumerates the five practice modes a recitation can use.
 */
namespace RecitationHelperX.Models
{
    public enum PracticeMode
    {
        ByWord, BySentence, StartHintBySentence, StartHintByParagraph, Custom
    }
}

/*
 * Enumerates the two content languages; English is the zero value.
 */
namespace RecitationHelperX.Models
{
    public enum RecitationLanguage
    {
        English, Chinese
    }
}

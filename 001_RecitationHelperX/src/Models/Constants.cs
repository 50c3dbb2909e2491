/*
 * Defines the pair of start and end marker characters for custom blanks.
 */
namespace RecitationHelperX.Models
{
    public static class Constants
    {
        public const string CustomBlankStart = "⤃", CustomBlankEnd = "⤂";
    }
}

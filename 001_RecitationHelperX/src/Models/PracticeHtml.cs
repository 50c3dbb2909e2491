/*
 * Pairs the rendered segments fragment with the full practice page built around it.
 */
namespace RecitationHelperX.Models
{
    public class PracticeHtml
    {
        public string SegmentsHtml;
        public string FullHtml;
    }
}

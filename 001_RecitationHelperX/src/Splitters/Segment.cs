/*
 * A piece of split text. IsText marks the pieces that renderers may blank, and it is false for
 * separators.
 */
namespace RecitationHelperX.Splitters
{
    public class Segment
    {
        public string Content { get; set; }
        public bool IsText { get; set; }
    }
}

/*
 * Settings for choosing blanks, either at random or in a repeating pattern of visible then blank
 * words.
 */
using System;

namespace RecitationHelperX.Models
{
    public class BlankSettings
    {
        public bool Random { get; set; }

        public int VisibleCount { get; set; }
        public int BlankCount { get; set; }
    }
}

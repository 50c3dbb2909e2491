/*
 * IsAssignment is true when the content holds a custom blank start marker. After HTML encoding,
 * the start and end markers become an opening and closing blank span, and newlines become <br>.
 */
using RecitationHelperX.Models;
using System.Net;

namespace RecitationHelperX.Utilities
{
    public static class CustomBlanksRenderer
    {
        public static (bool IsAssignment, string RenderedHtml) Render(string content)
        {
            bool isAssignment = content.Contains(Constants.CustomBlankStart);

            var renderedHtml = WebUtility.HtmlEncode(content)
                .Replace(
                    Constants.CustomBlankStart,
                    "<span class='blank'>")
                .Replace(
                    Constants.CustomBlankEnd,
                    "</span>")
                .Replace(
                    "\n",
                    "<br>");
            
            return (isAssignment, renderedHtml);
        }
    }
}

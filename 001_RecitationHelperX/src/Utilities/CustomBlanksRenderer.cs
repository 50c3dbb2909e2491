using System.Net;

namespace RecitationHelperX.Utilities
{
    public static class CustomBlanksRenderer
    {
        public static (bool IsAssignment, string RenderedHtml) Render(string content)
        {
            bool isAssignment = content.Contains("⤃");

            var renderedHtml = WebUtility.HtmlEncode(content)
                .Replace(
                    "⤃",
                    "<span class='blank'>")
                .Replace(
                    "⤂",
                    "</span>")
                .Replace(
                    "\n",
                    "<br>");
            
            return (isAssignment, renderedHtml);
        }
    }
}

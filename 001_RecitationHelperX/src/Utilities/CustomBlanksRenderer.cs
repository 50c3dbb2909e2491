namespace RecitationHelperX.Utilities
{
    public static class CustomBlanksRenderer
    {
        public static (bool IsAssignment, string RenderedHtml) Render(string content)
        {
            bool isAssignment = content.Contains("⤃");

            var renderedHtml = content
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

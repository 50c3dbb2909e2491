/*
 * Declares an async text prompt with title, default text, accept and cancel labels, returning a
 * string.
 */
using System.Threading.Tasks;

namespace RecitationHelperX.Utilities
{
    public interface IPromptDialog
    {
        Task<string> ShowAsync(string title, string defaultText, string accept, string cancel);
    }
}

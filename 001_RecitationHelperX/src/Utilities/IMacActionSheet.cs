/*
 * Declares an async action sheet with title, message, cancel label and buttons, returning a
 * string.
 */
using System.Threading.Tasks;

namespace RecitationHelperX.Utilities
{
    public interface IMacActionSheet
    {
        Task<string> DisplayAsync(string title, string message, string cancel, params string[] buttons);
    }
}

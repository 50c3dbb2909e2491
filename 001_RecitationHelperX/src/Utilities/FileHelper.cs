/*
 * Passes every file operation to the IFileHelper implementation that DependencyService returns
 * when this instance is created. Shared code can then use this one class while the registered
 * platform implementation does the actual reading and writing.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RecitationHelperX.Utilities
{
    public class FileHelper : IFileHelper
    {
        private IFileHelper helper = DependencyService.Get<IFileHelper>();

        public void Delete(string filename)
        {
            helper.Delete(filename);
        }

        public bool Exists(string filename)
        {
            return helper.Exists(filename);
        }

        public IEnumerable<string> GetFiles()
        {
            return helper.GetFiles();
        }

        public Task<string> ReadTextAsync(string filename)
        {
            return helper.ReadTextAsync(filename);
        }

        public Task WriteTextAsync(string filename, string text)
        {
            return helper.WriteTextAsync(filename, text);
        }
    }
}

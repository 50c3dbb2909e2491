/*
 * Stores and reads text files by bare name inside the device's documents folder, and is registered
 * with the Xamarin.Forms DependencyService so shared code reaches it through IFileHelper. Each
 * member resolves names through GetFilePath, and GetFiles returns bare names too, so callers never
 * handle full paths.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using RecitationHelperX.Droid;
using RecitationHelperX.Utilities;
using Xamarin.Forms;

[assembly: Dependency(typeof(RecitationHelperX.Droid.FileHelper))]
namespace RecitationHelperX.Droid
{
    public class FileHelper : IFileHelper
    {
        public void Delete(string filename) => File.Delete(GetFilePath(filename));

        public bool Exists(string filename) => File.Exists(GetFilePath(filename));

        public IEnumerable<string> GetFiles() => Directory.EnumerateFiles(GetDocsFolder()).Select(filepath => Path.GetFileName(filepath));

        public async Task<string> ReadTextAsync(string filename)
        {
            using (StreamReader reader = File.OpenText(GetFilePath(filename)))
                return await reader.ReadToEndAsync();
        }

        public async Task WriteTextAsync(string filename, string text)
        {
            // File.CreateText truncates an existing file, so each write replaces the old contents
            // rather than appending.
            using (StreamWriter writer = File.CreateText(GetFilePath(filename)))
                await writer.WriteAsync(text);
        }

        string GetDocsFolder() => System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);

        /// <summary>
        /// Path.Combine returns filename unchanged when it is already rooted.
        /// </summary>
        string GetFilePath(string filename) => System.IO.Path.Combine(GetDocsFolder(), filename);
    }
}

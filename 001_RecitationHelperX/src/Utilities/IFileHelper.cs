/*
 * Abstracts file storage per platform: checking that a named file exists, async text reads and
 * writes, listing files and deleting them.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RecitationHelperX.Utilities
{
    public interface IFileHelper
    {
        bool Exists(string filename);
        Task WriteTextAsync(string filename, string text);
        Task<string> ReadTextAsync(string filename);
        IEnumerable<string> GetFiles();
        void Delete(string filename);
    }
}

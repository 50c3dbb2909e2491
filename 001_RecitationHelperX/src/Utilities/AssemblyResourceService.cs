/*
 * Reads a text resource embedded in this assembly. The manifest name is the assembly name, a dot,
 * then the given name, such as "StaticFiles.PracticeTemplate.html".
 */
using System.IO;
using System.Reflection;
using System.Threading.Tasks;

namespace RecitationHelperX.Utilities
{
    public static class AssemblyResourceService
    {
        public async static Task<string> ReadTextAsync(string name)
        {
            var assembly = Assembly.GetAssembly(typeof(AssemblyResourceService));
            using (var stream = assembly.GetManifestResourceStream($"{assembly.GetName().Name}.{name}"))
            using (var reader = new StreamReader(stream))
            {
                return await reader.ReadToEndAsync();
            }
        }
    }
}

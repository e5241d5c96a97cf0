// Stand-in for Microsoft.Maui.Storage.FileSystem of Microsoft.Maui.Essentials: like a device, it
// gives this app its own data folder, here under the user's local application data.
using System.Reflection;

namespace Microsoft.Maui.Storage;

public static class FileSystem
{
    public static string AppDataDirectory => Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
        Assembly.GetEntryAssembly()?.GetName().Name ?? "app");
}

/*
 * Root folder for all stored files, inside the MAUI app data directory.
 */
namespace NORRITIA.Maui.Shared;

public class NORRITIAConstante
{
    public static readonly string PathRoot = Path.Combine(Microsoft.Maui.Storage.FileSystem.AppDataDirectory, "norritia");
}

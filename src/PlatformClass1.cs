/*
 * Declares an empty public class with only a parameterless constructor.
 */
namespace NORRITIA.Maui.Shared
{
    public class PlatformClass1
    {
        public PlatformClass1()
        {
        }
    }
}

// Stand-in for the Android device's package store (host side): what is installed on the device.
namespace UnityEngine
{
    public static partial class EngineHost
    {
        // As the store would: the package gets a launch intent from then on.
        public static void InstallPackage(string name)
        {
            InstalledPackages.Add(name);
        }
    }
}

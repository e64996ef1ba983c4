// Stand-in for Xamarin.Essentials' Connectivity, which throws NotImplementedInReferenceAssemblyException
// off a device. The network state is whatever the host or a test sets; Internet by default.
namespace Xamarin.Essentials
{
    /// <summary>
    /// Same names and values as Xamarin.Essentials 1.8.1, which compiled code refers to by value.
    /// </summary>
    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1,
        Local = 2,
        ConstrainedInternet = 3,
        Internet = 4
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess { get; set; } = NetworkAccess.Internet;
    }
}

// Stand-in for the Stores namespace (outside store library, not rebuilt): src only imports it.
namespace Stores
{
    internal static class StoresPlaceholder
    {
    }
}

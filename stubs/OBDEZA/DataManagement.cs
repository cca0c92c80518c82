// Stand-in for the OBDEZA.DataManagement namespace (outside library, not rebuilt): src only imports it.
namespace OBDEZA.DataManagement
{
    internal static class DataManagementPlaceholder
    {
    }
}

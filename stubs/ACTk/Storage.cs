// Stand-in for ACTk's CodeStage.AntiCheat.Storage namespace (Code Stage Anti-Cheat Toolkit, not rebuilt): src only imports it.
namespace CodeStage.AntiCheat.Storage
{
    internal static class AntiCheatStoragePlaceholder
    {
    }
}

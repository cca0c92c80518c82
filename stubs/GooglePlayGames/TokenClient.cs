// Stand-in for Google Play Games' TokenClient (GPGS plugin for Unity, not rebuilt): named by src's IClientImpl only.
namespace GooglePlayGames
{
    public interface TokenClient
    {
    }
}

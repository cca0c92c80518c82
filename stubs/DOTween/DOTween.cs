// Stand-in for DOTween's DG.Tweening namespace (DOTween, not rebuilt): src only imports it.
namespace DG.Tweening
{
    internal static class DOTweenPlaceholder
    {
    }
}

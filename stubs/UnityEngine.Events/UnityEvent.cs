// Stand-in for UnityEngine.Events (Unity engine, not rebuilt): UnityEventBase, UnityEvent<T0> and UnityAction<T0>; nothing
// raises these events, so listeners are not kept.
namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        public void RemoveAllListeners()
        {
        }
    }

    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
        }
    }
}

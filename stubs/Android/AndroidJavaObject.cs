// Stand-in for UnityEngine's AndroidJavaObject / AndroidJavaClass (Unity engine, not rebuilt): static calls go to the Java-plugin stand-ins in AndroidBridge.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private readonly string m_className;

        internal AndroidJavaObject(string className)
        {
            m_className = className;
        }

        public void CallStatic(string methodName, params object[] args)
        {
            AndroidBridge.CallStatic(m_className, methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            object result = AndroidBridge.CallStatic(m_className, methodName, args);
            return result == null ? default(T) : (T)result;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(className)
        {
        }
    }
}

// Stand-in for UnityEngine.ScriptableObject (Unity engine, not rebuilt): a data asset; CreateInstance fills its serialized nulls.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        internal static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            Cloner.Normalize(so);
            return so;
        }

        internal static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }
    }
}

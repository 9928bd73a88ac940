// Stand-in for the Unity engine's Java bridge (AndroidJavaClass, AndroidJavaObject, AndroidJNI): there is no Java
// side here, so each call is logged with its class, method and arguments, and does nothing else.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string name;

        public AndroidJavaObject(string className) { name = className; }

        public void CallStatic(string methodName, params object[] args)
        {
            Debug.Log("Java: " + name + "." + methodName + "(" + string.Join(", ", args.Select(a => a == null ? "null" : a.ToString())) + ")");
        }

        public T GetStatic<T>(string fieldName)
        {
            Debug.Log("Java: " + name + "." + fieldName);
            return (T)Activator.CreateInstance(typeof(T), name + "." + fieldName);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public static class AndroidJNI
    {
        public static int AttachCurrentThread()
        {
            Debug.Log("Java: AttachCurrentThread");
            return 0;
        }
    }
}

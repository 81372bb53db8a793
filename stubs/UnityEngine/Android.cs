// A plain stand-in for the game's Android activity and its ad SDK, an ad service that is not
// rebuilt here: each call is recorded and logged by name, and nothing is shown.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public static readonly List<string> calls = new List<string>();
        readonly string className;

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject(className + "." + fieldName);

        public void Call(string methodName)
        {
            calls.Add(methodName);
            Debug.Log("android: " + className + "." + methodName + "()");
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}

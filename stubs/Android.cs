// Stands in for the Android device (AndroidJavaClass and AndroidJavaObject): each object keeps its
// class and the calls made on it, and startActivity writes out what the device would receive.
// A static field reads as its qualified name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected readonly string className;
        private readonly List<string> calls = new List<string>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public T Call<T>(string methodName, params object[] args)
        {
            calls.Add(methodName + "(" + string.Join(", ", args) + ")");
            return (T)(object)this;
        }

        public void Call(string methodName, params object[] args)
        {
            Console.WriteLine("Android: " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        public override string ToString()
        {
            return className + " { " + string.Join("; ", calls) + " }";
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public T GetStatic<T>(string fieldName)
        {
            string name = className + "." + fieldName;
            return (T)(typeof(T) == typeof(string) ? name : (object)new AndroidJavaObject(name));
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            AndroidJavaObject result = new AndroidJavaObject(className);
            result.Call<AndroidJavaObject>(methodName, args);
            return (T)(object)result;
        }
    }
}

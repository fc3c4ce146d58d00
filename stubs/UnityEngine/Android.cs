// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaRunnable,
// AndroidJavaProxy): the device is a host that is not here. Each call is reported on the console
// and returns a default value, or a new stand-in object where an AndroidJavaObject is asked for,
// so builder chains go on. AndroidJavaProxy.Invoke calls the proxy's own method of that name, as
// the engine does when Java calls back.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        internal readonly string className;

        public AndroidJavaObject(string className, params object[] args) : this(className) => Report("new", args);
        AndroidJavaObject(string className) { this.className = className; }

        void Report(string member, object[] args) =>
            Console.WriteLine("[android] " + className + "." + member + "(" + string.Join(", ", (args ?? new object[] { null }).Select(a => a ?? "null")) + ")");

        T Answer<T>(string member, object[] args)
        {
            Report(member, args);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("(" + className + "." + member + ")") : default;
        }

        public void Call(string methodName, params object[] args) => Report(methodName, args);
        public T Call<T>(string methodName, params object[] args) => Answer<T>(methodName, args);
        public void CallStatic(string methodName, params object[] args) => Report(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Answer<T>(methodName, args);
        public T GetStatic<T>(string fieldName) => Answer<T>(fieldName, new object[0]);
        public override string ToString() => className;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, new object[0]) { }
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterface;
        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }

        /// <summary>Java calls a method of the interface: the proxy's method of that name runs.</summary>
        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method.Invoke(this, args);
            return null;
        }
        public override string ToString() => "proxy of " + javaInterface;
    }
}

// Stand-in for the Unity engine's Java bridge (the Android device is not rebuilt): every construction, call and
// static read is recorded in Log for the host; a call typed to return a Java object returns a new stand-in for
// it, any other result is the type's default value.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>Host: (class, member, arguments); a construction is recorded as member "&lt;init&gt;".</summary>
        public static readonly List<(string Class, string Member, object[] Args)> Log = new List<(string, string, object[])>();

        private readonly string className;

        public AndroidJavaObject(string className, params object[] args) : this(className)
        {
            Log.Add((className, "<init>", args));
        }

        protected AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Log.Add((className, methodName, args));
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Log.Add((className, methodName, args));
            return Result<T>(methodName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Call<T>(methodName, args);
        }

        public T GetStatic<T>(string fieldName)
        {
            Log.Add((className, fieldName, new object[0]));
            return Result<T>(fieldName);
        }

        private T Result<T>(string member)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + member) : default(T);
        }

        public override string ToString() { return className; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
            Log.Add((className, "<class>", new object[0]));
        }
    }
}

// Stand-in for Unity's engine (UnityEngine): AndroidJavaObject/AndroidJavaClass/AndroidJavaException. This is not Android, so every use throws AndroidJavaException.
using System;

namespace UnityEngine
{
    public sealed class AndroidJavaException : Exception
    {
        internal AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            throw new AndroidJavaException("AndroidJavaObject is only available on Android (" + className + ")");
        }

        protected AndroidJavaObject() { }

        public ReturnType Call<ReturnType>(string methodName, params object[] args) =>
            throw new AndroidJavaException("AndroidJavaObject is only available on Android (" + methodName + ")");

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) =>
            throw new AndroidJavaException("AndroidJavaObject is only available on Android (" + methodName + ")");

        /// <summary>
        /// Nothing to release here; on Android, Unity's Dispose frees the reference to the Java
        /// object.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            throw new AndroidJavaException("AndroidJavaClass is only available on Android (" + className + ")");
        }
    }
}

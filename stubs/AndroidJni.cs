// Stand-in for Unity's JNI bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy): a Java
// class name maps to the C# class of the same full name in this assembly, whose members are reached
// by name through reflection. ToString stays object's, as in Unity.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly Type javaClass;
        readonly object instance;

        public AndroidJavaObject(string className, params object[] args)
        {
            javaClass = FindClass(className);
            instance = Activator.CreateInstance(javaClass, Unwrap(args));
        }

        internal AndroidJavaObject(Type javaClass, object instance)
        {
            this.javaClass = javaClass;
            this.instance = instance;
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(instance, methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return (T)Wrap(Invoke(instance, methodName, args), typeof(T));
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return (T)Wrap(Invoke(null, methodName, args), typeof(T));
        }

        public T GetStatic<T>(string fieldName)
        {
            return (T)Wrap(javaClass.GetField(fieldName).GetValue(null), typeof(T));
        }

        internal static Type FindClass(string className)
        {
            return typeof(AndroidJavaObject).Assembly.GetType(className, true);
        }

        object Invoke(object target, string methodName, object[] args)
        {
            return javaClass.GetMethods()
                .First(method => method.Name == methodName && method.GetParameters().Length == args.Length)
                .Invoke(target, Unwrap(args));
        }

        static object[] Unwrap(object[] args)
        {
            return args.Select(arg => arg is AndroidJavaObject javaObject ? javaObject.instance : arg).ToArray();
        }

        /// <summary>
        /// Java objects and arrays of them come back wrapped as AndroidJavaObject.
        /// </summary>
        static object Wrap(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
                return value;
            if (!type.IsArray)
                return new AndroidJavaObject(value.GetType(), value);
            Array items = (Array)value;
            Array wrapped = Array.CreateInstance(type.GetElementType(), items.Length);
            for (int i = 0; i < items.Length; i++)
                wrapped.SetValue(Wrap(items.GetValue(i), type.GetElementType()), i);
            return wrapped;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(FindClass(className), null)
        {
        }
    }

    /// <summary>
    /// A C# object that Java calls as an implementation of the named Java interface.
    /// </summary>
    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface)
        {
        }

        /// <summary>
        /// Java's call through the proxy: the proxy's own method of that name runs.
        /// </summary>
        public void Invoke(string methodName, object[] args)
        {
            GetType().GetMethod(methodName).Invoke(this, args);
        }
    }
}

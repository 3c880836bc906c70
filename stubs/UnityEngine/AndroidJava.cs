// Stand-in for the engine's bridge to Java on Android (AndroidJavaClass, AndroidJavaObject): a Java
// class is looked up by name among the plug-in stand-ins of stubs/Android (an unknown name throws,
// as ClassNotFoundException would), and its methods and fields are reached by name; a Java object
// handed back comes wrapped in an AndroidJavaObject, a Java null as null.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        // The C# object standing in for the Java object; for a class, the object holding its statics.
        private readonly object target;

        internal AndroidJavaObject(object target)
        {
            this.target = target;
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Wrap<T>(Invoke(methodName, args));
        }

        public T Get<T>(string fieldName)
        {
            return Wrap<T>(Read(fieldName));
        }

        public void Dispose()
        {
        }

        internal object Invoke(string methodName, object[] args)
        {
            args = args ?? new object[0];
            foreach (MethodInfo method in target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                if (method.Name == methodName && Fits(method.GetParameters(), args))
                {
                    return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
                }
            }
            throw new Exception("java.lang.NoSuchMethodError: " + methodName + " with " + args.Length + " arguments");
        }

        internal object Read(string fieldName)
        {
            FieldInfo field = target.GetType().GetField(fieldName, BindingFlags.Public | BindingFlags.Instance);
            if (field == null)
            {
                throw new Exception("java.lang.NoSuchFieldError: " + fieldName);
            }
            return field.GetValue(target);
        }

        internal static T Wrap<T>(object value)
        {
            if (value == null)
            {
                return default(T);
            }
            if (typeof(T) == typeof(AndroidJavaObject) && !(value is AndroidJavaObject))
            {
                value = new AndroidJavaObject(value);
            }
            return (T)value;
        }

        private static bool Fits(ParameterInfo[] parameters, object[] args)
        {
            if (parameters.Length != args.Length)
            {
                return false;
            }
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] != null && !parameters[i].ParameterType.IsInstanceOfType(args[i]))
                {
                    return false;
                }
            }
            return true;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(AndroidPlugins.JavaClasses.Find(className))
        {
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Invoke(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Wrap<T>(Invoke(methodName, args));
        }

        public T GetStatic<T>(string fieldName)
        {
            return Wrap<T>(Read(fieldName));
        }
    }
}

// Stands in for Unity's JNI bridge: a Java class is the C# class whose namespace and name spell it,
// and its methods and fields are reached by their names.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message)
        {
        }
    }

    public class AndroidJavaObject
    {
        internal readonly object instance;
        internal readonly Type type;

        internal AndroidJavaObject(object instance, Type type)
        {
            this.instance = instance;
            this.type = type;
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName, args);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return Wrap<ReturnType>(Invoke(methodName, args));
        }

        public FieldType Get<FieldType>(string fieldName)
        {
            FieldInfo field = type.GetField(fieldName);
            if (field == null)
            {
                throw new AndroidJavaException("java.lang.NoSuchFieldError: no field " + fieldName + " in " + type.FullName);
            }
            return Wrap<FieldType>(field.GetValue(instance));
        }

        internal object Invoke(string methodName, object[] args)
        {
            // Picks the first method whose name and argument count match, and ignores the argument
            // types; Unity builds a JNI signature from the argument types, so overloads with the
            // same count are told apart there.
            MethodInfo method = type.GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length && m.IsStatic == (instance == null));
            if (method == null)
            {
                throw new AndroidJavaException("java.lang.NoSuchMethodError: no method " + methodName + " in " + type.FullName);
            }
            try
            {
                return method.Invoke(instance, args);
            }
            catch (TargetInvocationException e)
            {
                throw new AndroidJavaException(e.InnerException.GetType().FullName + ": " + e.InnerException.Message);
            }
        }

        internal static T Wrap<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)(value == null ? null : new AndroidJavaObject(value, value.GetType()));
            }
            return (T)value;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(null, FindClass(className))
        {
        }

        static Type FindClass(string className)
        {
            Type found = AppDomain.CurrentDomain.GetAssemblies().Select(assembly => assembly.GetType(className)).FirstOrDefault(type => type != null);
            if (found == null)
            {
                throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
            }
            return found;
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return Wrap<ReturnType>(Invoke(methodName, args));
        }
    }
}

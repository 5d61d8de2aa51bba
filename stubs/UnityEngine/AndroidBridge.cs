// Stand-in for the engine's (Unity's) Java bridge on an Android host. "a/b/C" resolves to the C#
// class a.b.C of this assembly; calls go by reflection, and raw JNI handles come from a table.
// The device is 64-bit: handles lie beyond the 32-bit range, as a 64-bit runtime's references do.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class JavaHandles
    {
        static readonly Dictionary<IntPtr, object> byHandle = new Dictionary<IntPtr, object>();
        static readonly Dictionary<object, IntPtr> byObject = new Dictionary<object, IntPtr>(ReferenceEqualityComparer.Instance);
        internal static readonly HashSet<IntPtr> locals = new HashSet<IntPtr>();
        static long next = 0x7F00000000;

        internal static IntPtr Of(object o)
        {
            if (o == null)
                return IntPtr.Zero;
            if (!byObject.TryGetValue(o, out var h))
            {
                h = new IntPtr(++next);
                byHandle[h] = o;
                byObject[o] = h;
            }
            return h;
        }

        internal static object Get(IntPtr h) => h == IntPtr.Zero ? null : byHandle[h];

        internal static object Unwrap(object arg) => arg is AndroidJavaObject j && arg is not AndroidJavaClass ? j.instance : arg;

        internal static object Wrap(object value, Type wanted)
        {
            if (wanted == typeof(AndroidJavaObject))
                return new AndroidJavaObject(value);
            return value is IConvertible && wanted != typeof(object) && !wanted.IsInstanceOfType(value) ? Convert.ChangeType(value, wanted) : value;
        }

        internal static object Call(Type type, object target, string method, object[] args)
        {
            var flags = BindingFlags.Public | BindingFlags.NonPublic | (target == null ? BindingFlags.Static : BindingFlags.Instance);
            // Picks the first method, in reflection order, whose name and argument count match, so
            // overloads with the same number of arguments are not told apart. The engine instead
            // matches a Java signature built from the argument types.
            var m = type.GetMethods(flags).FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length)
                ?? throw new MissingMethodException($"java: no method {method} with {args.Length} arguments in {type.FullName}");
            var ps = m.GetParameters();
            var converted = args.Select((a, i) => Wrap(Unwrap(a), ps[i].ParameterType)).ToArray();
            try
            {
                return m.Invoke(target, converted);
            }
            catch (TargetInvocationException e)
            {
                throw new AndroidJavaException(e.InnerException.Message);
            }
        }
    }

    public sealed class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal readonly object instance;
        internal Type type;

        internal AndroidJavaObject(object instance)
        {
            this.instance = instance;
            type = instance?.GetType();
        }

        public void Call(string methodName, params object[] args) => JavaHandles.Call(type, instance, methodName, args);
        public T Call<T>(string methodName, params object[] args) => (T)JavaHandles.Wrap(JavaHandles.Call(type, instance, methodName, args), typeof(T));
        public void CallStatic(string methodName, params object[] args) => JavaHandles.Call(type, null, methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => (T)JavaHandles.Wrap(JavaHandles.Call(type, null, methodName, args), typeof(T));

        public T GetStatic<T>(string fieldName)
        {
            var flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;
            object value = type.GetField(fieldName, flags)?.GetValue(null) ?? type.GetProperty(fieldName, flags)?.GetValue(null);
            return (T)JavaHandles.Wrap(value, typeof(T));
        }

        public IntPtr GetRawObject() => JavaHandles.Of(instance);
        public IntPtr GetRawClass() => JavaHandles.Of(type);
        /// <summary>
        /// Releases nothing in this stub. The engine's Dispose deletes the object's global JNI
        /// reference.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(null)
        {
            var name = className.Replace('/', '.');
            type = typeof(AndroidJavaClass).Assembly.GetType(name)
                ?? throw new AndroidJavaException($"java.lang.ClassNotFoundException: {name}");
        }
    }

    /// <summary>The native side calls the proxy's methods by name through Invoke.</summary>
    public class AndroidJavaProxy
    {
        /// <summary>
        /// The interface name is ignored here. In the engine it names the Java interface that the
        /// proxy implements.
        /// </summary>
        public AndroidJavaProxy(string javaInterface) { }

        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            var result = JavaHandles.Call(GetType(), this, methodName, args);
            return result == null ? null : new AndroidJavaObject(result);
        }
    }

    public struct jvalue
    {
        public int i;
        public IntPtr l;
    }

    public static class AndroidJNI
    {
        /// <summary>
        /// Returns 0 without attaching anything. The engine attaches the calling thread to the Java
        /// VM.
        /// </summary>
        public static int AttachCurrentThread() => 0;
        public static IntPtr ToFloatArray(float[] array)
        {
            var h = JavaHandles.Of((float[])array.Clone());
            JavaHandles.locals.Add(h);
            return h;
        }

        public static void DeleteLocalRef(IntPtr obj) => JavaHandles.locals.Remove(obj);

        public static void CallStaticVoidMethod(IntPtr clazz, IntPtr methodID, jvalue[] args)
        {
            var m = (MethodInfo)JavaHandles.Get(methodID);
            var ps = m.GetParameters();
            m.Invoke(null, args.Select((a, i) => ps[i].ParameterType == typeof(int) ? (object)a.i : JavaHandles.Get(a.l)).ToArray());
        }
    }

    public static class AndroidJNIHelper
    {
        public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature, bool isStatic)
        {
            var type = (Type)JavaHandles.Get(javaClass);
            var flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            // The signature is ignored, so the first public method of that name wins. The engine
            // looks the method up by both name and JNI signature.
            return JavaHandles.Of(type.GetMethods(flags).FirstOrDefault(m => m.Name == methodName));
        }

        public static T ConvertFromJNIArray<T>(IntPtr array) => (T)JavaHandles.Get(array);
    }
}

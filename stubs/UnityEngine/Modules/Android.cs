// Stand-in for the Unity engine: the Java bridge. No Java runs: each call is printed to stdout
// (e.g. `AndroidJavaClass com.x.Y CallStatic init(a, true)`) and returns the type's default.
using System;
using System.Linq;

namespace UnityEngine
{
    public static class AndroidJNI
    {
        public static int PushLocalFrame(int capacity)
        {
            Console.WriteLine("AndroidJNI PushLocalFrame(" + capacity + ")");
            return 0;
        }

        /// <summary>
        /// The ptr argument is ignored and zero is returned, unlike Unity, where the call pops the
        /// frame and returns a reference to ptr's object in the enclosing frame.
        /// </summary>
        public static IntPtr PopLocalFrame(IntPtr ptr)
        {
            Console.WriteLine("AndroidJNI PopLocalFrame()");
            return IntPtr.Zero;
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        private readonly string _className;

        public AndroidJavaObject(string className, params object[] args)
        {
            _className = className;
            if (!(this is AndroidJavaClass))
            {
                Print("new", args);
            }
        }

        private void Print(string call, params object[] args) =>
            Console.WriteLine(GetType().Name + " " + _className + " " + call + "(" + string.Join(", ", args.Select(Format)) + ")");

        private static string Format(object arg) => arg switch
        {
            null => "null",
            bool b => b ? "true" : "false",
            AndroidJavaObject o => o._className,
            IFormattable f => f.ToString(null, System.Globalization.CultureInfo.InvariantCulture),
            _ => arg.ToString()
        };

        public void Call(string methodName, params object[] args) => Print("Call " + methodName, args);

        public T Call<T>(string methodName, params object[] args)
        {
            Print("Call " + methodName, args);
            return default;
        }

        public void CallStatic(string methodName, params object[] args) => Print("CallStatic " + methodName, args);

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Print("CallStatic " + methodName, args);
            return default;
        }

        public T GetStatic<T>(string fieldName)
        {
            Print("GetStatic " + fieldName);
            return default;
        }

        public void SetStatic<T>(string fieldName, T value) => Print("SetStatic " + fieldName, value);

        /// <summary>
        /// Dispose does nothing here, unlike Unity, where it releases the Java object's reference.
        /// </summary>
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

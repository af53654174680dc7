// Stand-in for Unity's Android Java bridge (AndroidJavaClass / AndroidJavaObject): the device stand-in.
// Every call is printed as a `[device]` line and answers a plain default: a new AndroidJavaObject, an empty array,
// "" for strings, false, 0.
using System;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly string className;

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		public void Call(string methodName, params object[] args) => Answer<object>("Call", methodName, args);
		public ReturnType Call<ReturnType>(string methodName, params object[] args) => Answer<ReturnType>("Call", methodName, args);
		public void CallStatic(string methodName, params object[] args) => Answer<object>("CallStatic", methodName, args);
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) => Answer<ReturnType>("CallStatic", methodName, args);
		public FieldType Get<FieldType>(string fieldName) => Answer<FieldType>("Get", fieldName, null);
		public FieldType GetStatic<FieldType>(string fieldName) => Answer<FieldType>("GetStatic", fieldName, null);

		public void Dispose() { }

		// Prints `[device] CLASS.Call(name, args...)` and answers the plain default of the type asked for.
		T Answer<T>(string kind, string member, object[] args)
		{
			string list = args == null ? "" : string.Concat(args.Select(a => ", " + (a ?? "null")));
			Console.WriteLine("[device] " + className + "." + kind + "(" + member + list + ")");
			Type t = typeof(T);
			if (t == typeof(string)) return (T)(object)"";
			if (t == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(member);
			if (t.IsArray) return (T)(object)Array.CreateInstance(t.GetElementType(), 0);
			return default(T);
		}

		public override string ToString() => className;
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

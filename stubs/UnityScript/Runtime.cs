// Stand-in for the UnityScript and Boo runtime libraries that compiled UnityScript code calls
// (Boo.Lang is not served by NuGet): RuntimeServices, UnityScript.Lang.Array, UnityRuntimeServices,
// Extensions and UnityBuiltins, small working replacements of the members the scripts use.
using System;
using System.Collections;
using System.Globalization;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		static bool IsNumber(object o)
		{
			return o is int || o is float || o is double || o is long || o is short || o is byte || o is uint || o is ulong || o is decimal || o is sbyte || o is ushort;
		}

		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			if (toType.IsEnum) return Enum.ToObject(toType, Convert.ToInt64(value, CultureInfo.InvariantCulture));
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(toType))
				return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
			throw new InvalidCastException("Cannot coerce " + value.GetType() + " to " + toType);
		}

		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (ReferenceEquals(lhs, rhs)) return true;
			if (lhs == null) return rhs is UnityEngine.Object ? rhs.Equals(null) : false;
			if (rhs == null) return lhs is UnityEngine.Object ? lhs.Equals(null) : false;
			if (IsNumber(lhs) && IsNumber(rhs)) return Convert.ToDouble(lhs, CultureInfo.InvariantCulture) == Convert.ToDouble(rhs, CultureInfo.InvariantCulture);
			return lhs.Equals(rhs);
		}

		public static string op_Addition(string lhs, object rhs) { return string.Concat(lhs, rhs); }

		public static int UnboxInt32(object value) { return Convert.ToInt32(value, CultureInfo.InvariantCulture); }
		public static float UnboxSingle(object value) { return Convert.ToSingle(value, CultureInfo.InvariantCulture); }
	}
}

namespace UnityScript.Lang
{
	// UnityScript's dynamic array: a growable list of objects.
	[Serializable]
	public class Array : CollectionBase
	{
		public Array() { }
		public Array(int capacity) { for (int i = 0; i < capacity; i++) InnerList.Add(null); }
		public Array(IEnumerable items) { foreach (object o in items) InnerList.Add(o); }

		public static implicit operator Array(System.Array a) { return new Array((IEnumerable)a); }

		public int length { get { return InnerList.Count; } }

		public object this[int index]
		{
			get { return InnerList[index]; }
			set
			{
				while (InnerList.Count <= index) InnerList.Add(null);
				InnerList[index] = value;
			}
		}

		public int Add(object value) { return InnerList.Add(value); }
		public int Push(object value) { return InnerList.Add(value); }
		public object Shift() { object o = InnerList[0]; InnerList.RemoveAt(0); return o; }
		public bool Contains(object value) { return InnerList.Contains(value); }
		public void clear() { Clear(); }
		public void Sort() { InnerList.Sort(); }
		public string Join(string separator)
		{
			string[] parts = new string[InnerList.Count];
			for (int i = 0; i < parts.Length; i++) parts[i] = Convert.ToString(InnerList[i], CultureInfo.InvariantCulture);
			return string.Join(separator, parts);
		}

		public System.Array ToBuiltin(Type type)
		{
			System.Array a = System.Array.CreateInstance(type, InnerList.Count);
			for (int i = 0; i < InnerList.Count; i++) a.SetValue(Boo.Lang.Runtime.RuntimeServices.Coerce(InnerList[i], type), i);
			return a;
		}

		public override string ToString() { return Join(","); }
	}

	public static class UnityRuntimeServices
	{
		public static IEnumerator GetEnumerator(object obj)
		{
			if (obj == null) return new object[0].GetEnumerator();
			IEnumerable e = obj as IEnumerable;
			if (e != null) return e.GetEnumerator();
			return new object[] { obj }.GetEnumerator();
		}

		// Writes a value-type loop variable back into its collection; reference items need nothing.
		public static void Update(IEnumerator e, object newValue) { }
	}

	public static class Extensions
	{
		public static int get_length(System.Array a) { return a.Length; }
	}

	public static class UnityBuiltins
	{
		public static int parseInt(string value)
		{
			int result;
			if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result)) return result;
			return (int)parseFloat(value);
		}
		public static int parseInt(int value) { return value; }
		public static float parseFloat(string value)
		{
			float result;
			return float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : 0f;
		}
	}
}

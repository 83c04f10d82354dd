// Stand-in for Unity's Boo script runtime (Boo.Lang, Boo.Lang.Runtime) and the UnityScript library (UnityScript.Lang): the members the converted scripts call.
using System;
using System.Globalization;

namespace Boo.Lang
{
	public interface ICallable
	{
		object Call(object[] args);
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		// The '+' of a converted script when one operand is a string: concatenation of the operands' text.
		public static string op_Addition(string lhs, string rhs) { return lhs + rhs; }
		public static string op_Addition(string lhs, object rhs) { return lhs + rhs; }
	}
}

namespace UnityScript.Lang
{
	public static class UnityBuiltins
	{
		public static int parseInt(string value) { return int.Parse(value, CultureInfo.InvariantCulture); }
	}
}

// Stand-in for Unity's Boo script runtime (Boo.Lang) and the UnityScript library (UnityScript.Lang): the members the converted scripts call.
using System;
using System.Globalization;

namespace Boo.Lang
{
	public interface ICallable
	{
		object Call(object[] args);
	}
}

namespace UnityScript.Lang
{
	public static class UnityBuiltins
	{
		public static int parseInt(string value) { return int.Parse(value, CultureInfo.InvariantCulture); }
	}
}

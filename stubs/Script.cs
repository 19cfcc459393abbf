// Stand-ins for the script languages' runtimes that the converted scripts name: UnityScript's
// get_length, and the namespace Boo.Lang.Runtime, which ShowAdsMenu5 only imports.
using System;

namespace UnityScript.Lang
{
	public static class Extensions
	{
		public static int get_length(Array array) { return array.Length; }
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices { }
}

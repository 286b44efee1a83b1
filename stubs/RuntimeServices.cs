// Stand-in for the Boo runtime's RuntimeServices (NuGet serves no Boo.Lang): the string addition that
// TextCompare, compiled from Boo, calls.
namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string lhs, string rhs) { return lhs + rhs; }
		public static string op_Addition(string lhs, object rhs) { return lhs + rhs; }
	}
}

// Stand-in for the ArrayExt helper library: ShipDataElement only names its namespace, which needs one public type to exist.
namespace ArrayExt
{
	public static class ArrayExtensions
	{
	}
}

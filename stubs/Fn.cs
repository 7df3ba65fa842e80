// Stand-in for MathNet.Numerics.Fn, which the served MathNet.Numerics no longer has: hands on to
// the package's Euclid.
namespace MathNet.Numerics
{
	public static class Fn
	{
		public static int IntPow2(int exponent)
		{
			return Euclid.PowerOfTwo(exponent);
		}
	}
}

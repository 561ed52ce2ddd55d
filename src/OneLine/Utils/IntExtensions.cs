/*
 * Clamps an int into [min, max], testing the lower bound first.
 */
namespace OneLine.Utils
{
	public static class IntExtensions
	{
		public static int Clamp(this int value, int min, int max)
		{
			if (value < min)
			{
				return min;
			}
			return value > max ? max : value;
		}
	}
}

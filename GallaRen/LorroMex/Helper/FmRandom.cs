using System;

namespace LorroMex.Helper
{
	/// <summary>
	/// Ein gemeinsamer Zufallsgenerator für das ganze Programm (wie System.Random).
	/// </summary>
	public static class FmRandom
	{
		private static readonly Random random = new Random();

		public static int Next(int maxValue)
		{
			lock (random) return random.Next(maxValue);
		}

		public static int Next(int minValue, int maxValue)
		{
			lock (random) return random.Next(minValue, maxValue);
		}
	}
}

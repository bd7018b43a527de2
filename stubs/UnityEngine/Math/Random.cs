// Stand-in for the Unity engine: Random, a generator (int Range excludes max, float Range includes it).
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static System.Random s_Random = new System.Random();

		public static int Range(int min, int max)
		{
			if (min >= max) return min;
			return s_Random.Next(min, max);
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				double angle = s_Random.NextDouble() * Math.PI * 2.0;
				double r = Math.Sqrt(s_Random.NextDouble());
				return new Vector2((float)(r * Math.Cos(angle)), (float)(r * Math.Sin(angle)));
			}
		}
	}
}

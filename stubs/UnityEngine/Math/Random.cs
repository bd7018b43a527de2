// Stand-in for the Unity engine: Random, a seedable generator (int Range excludes max, float Range includes it).
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static System.Random s_Random = new System.Random();
		private static int s_Seed;

		public static int seed
		{
			get { return s_Seed; }
			set { s_Seed = value; s_Random = new System.Random(value); }
		}

		public static void InitState(int seed) { Random.seed = seed; }

		public static float value { get { return (float)s_Random.NextDouble(); } }

		public static int Range(int min, int max)
		{
			if (min >= max) return min;
			return s_Random.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (float)s_Random.NextDouble() * (max - min);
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

		public static Quaternion rotation { get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); } }
	}
}

// Stand-in for the Unity engine (UnityEngine): Random, one seedable generator.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();
		static int s_Seed;

		public static int seed
		{
			get { return s_Seed; }
			set { s_Seed = value; rng = new System.Random(value); }
		}

		// 0..1, both ends included
		public static float value { get { return (float)(rng.Next() / (double)(int.MaxValue - 1)); } }

		public static float Range(float min, float max) { return min + (max - min) * value; }

		// max excluded; when max < min the result lies in (max, min]
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			return min < max ? rng.Next(min, max) : min - rng.Next(0, min - max);
		}

	}
}

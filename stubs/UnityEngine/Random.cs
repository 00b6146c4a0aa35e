// Stand-in for UnityEngine's Random: a seedable pseudo-random source with the engine's ranges.
namespace UnityEngine
{
	public sealed class Random
	{
		static int s_seed = System.Environment.TickCount;
		static System.Random s_random = new System.Random(s_seed);

		// Setting the seed restarts the sequence, so the same seed gives the same numbers.
		public static int seed
		{
			get { return s_seed; }
			set
			{
				s_seed = value;
				s_random = new System.Random(value);
			}
		}

		// A float in 0..1, both ends included.
		public static float value
		{
			get { return (float)(s_random.Next(0, 0x1000001) / (double)0x1000000); }
		}

		// min included, max excluded; min when the range is empty.
		public static int Range(int min, int max)
		{
			if (max <= min)
				return min;
			return (int)(min + (long)(s_random.NextDouble() * ((long)max - min)));
		}

		// min and max both included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}
	}
}

// Stand-in for SharpNeat's FastRandom: a seeded generator, so players that share a seed draw the
// same sequence.
namespace SharpNeat.Utility
{
    public class FastRandom
    {
        readonly System.Random random;

        public FastRandom(int seed) { random = new System.Random(seed); }

        /// <summary>A double in [0, 1).</summary>
        public double NextDouble() { return random.NextDouble(); }
    }
}

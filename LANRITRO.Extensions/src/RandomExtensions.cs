namespace LANRITRO.Extensions
{
    /// <summary>
    /// contains Extensions for Random Methods
    /// </summary>
    public static class RandomExtensions
    {
        /// <summary>
        /// gets a random value between the given boundaries
        /// </summary>
        /// <param name="random">random object</param>
        /// <param name="min">start boundary</param>
        /// <param name="max">end boundary</param>
        /// <returns>random double value</returns>
        public static double NextDouble(this Random random, double min, double max)
        {
            Generics.ThrowIfNull(random, nameof(random));

            // min equal to max is allowed and always returns min.
            if (min > max)
                throw new ArgumentOutOfRangeException(nameof(min), "min must be smaller than max!");

            // NextDouble lies in [0, 1), so the result lies in [min, max); e.g. min 2, max 5,
            // sample 0.5 gives 3.5.
            return min + (random.NextDouble() * (max - min));
        }
    }
}

using System.Text.RegularExpressions;

namespace LANRITRO.Extensions
{
    /// <summary>
    /// contains Extensions for Regular
    /// </summary>
    public static class RegexExtensions
    {
        /// <summary>
        /// performs a Regex and matches the input
        /// </summary>
        /// <param name="regex">Target Regular</param>
        /// <param name="inputData">data to check</param>
        /// <param name="match">Regex Match</param>
        /// <returns>true if the regex successfully matches</returns>
        /// <exception cref="ArgumentNullException"/>
        public static bool TryMatch(this Regex regex, string inputData, out Match match)
        {
            Generics.ThrowIfNull(regex, nameof(regex));
            Generics.ThrowIfNull(inputData, nameof(inputData));

            // match is assigned even on failure, as a Match whose Success is false, so callers
            // never receive null.
            match = regex.Match(inputData);
            return match.Success;
        }
    }
}

using System;

namespace LANRITRO.Base
{
    /// <summary>
    /// Generic thread-safe single pattern implement.
    /// </summary>
    public sealed class Singleton<T> where T : class, new()
    {
        private Singleton() { }

        /// <summary>
        /// The instance is created on first access, and the runtime's type initializer guarantees
        /// only one is built even under concurrent first calls.
        /// </summary>
        public static T Instance => SingletonCreator.instance;

        /// <summary>
        /// Nested class that will handle creation.
        /// </summary>
        private static class SingletonCreator
        {
            /// <summary>
            /// Uses the public parameterless constructor required by the new() constraint, so T
            /// itself can still be created elsewhere.
            /// </summary>
            internal static readonly T instance = Activator.CreateInstance<T>();
        }
    }
}

/*
 * Registers a queue against a Semaphore in one shared static table and asks whether any entry in
 * it matches a predicate; Exists looks the queue up on each read, so a later Register takes effect
 * at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;

namespace LANRITRO.IO
{
    /// <summary>
    /// Asks whether an entry matching the predicate waits in the queue that
    /// BaseObjectImplementation.Release last made known for the semaphore.
    /// </summary>
    public class AsyncPredicateSemaphore<T>
    {
        /// <summary>
        /// Weak keys: an entry does not keep its Semaphore alive.
        /// </summary>
        private static readonly ConditionalWeakTable<Semaphore, Queue<T>> queues = new ConditionalWeakTable<Semaphore, Queue<T>>();

        private readonly Func<T, bool> predicate;
        private readonly Semaphore semaphore;
        private readonly string name;

        public AsyncPredicateSemaphore(Func<T, bool> predicate, Semaphore semaphore, string name = null)
        {
            this.predicate = predicate;
            this.semaphore = semaphore;
            this.name = name;
        }

        internal static void Register(Semaphore semaphore, Queue<T> queue)
        {
            queues.AddOrUpdate(semaphore, queue);
        }

        public bool Exists
        {
            get
            {
                // No queue registered for this semaphore reads as no match.
                if (!queues.TryGetValue(semaphore, out Queue<T> queue))
                    return false;
                // The scan is consistent only against writers that lock this same queue object.
                lock (queue)
                    return queue.Any(predicate);
            }
        }

        public override string ToString() => name ?? base.ToString();
    }
}

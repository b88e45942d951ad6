using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;

namespace Common.Helpers
{
    public static class TimeoutHelper
    {
        /// <summary>
        /// The functions that outlived their time limit and still run, by the object that they run for
        /// </summary>
        private static readonly ConditionalWeakTable<object, Task> Running = new ConditionalWeakTable<object, Task>();

        /// <summary>
        /// Runs the function on a thread of its own with a time limit: false when it did not finish in time,
        /// so that the limit counts the wait on the line and not a wait for a free thread of the pool.
        /// A read that is still waiting on the line from a call that timed out is taken over, so that no second read runs beside it
        /// </summary>
        public static bool TimeoutFunc<T>(Func<T> func, int timeoutMs, out T result)
        {
            var owner = func.Target ?? func.Method;
            Task<T> task;
            lock (Running)
            {
                // A task still running for the same owner with the same result type is awaited
                // again instead of starting a second one
                task = Running.TryGetValue(owner, out var running) && running is Task<T> same && !same.IsCompleted ? same : Task.Factory.StartNew(func, TaskCreationOptions.LongRunning);
                // Kept out of the table while it is awaited and put back only on timeout
                Running.Remove(owner);
            }

            try
            {
                if (!task.Wait(timeoutMs))
                {
                    lock (Running)
                    {
                        Running.Add(owner, task);
                    }

                    result = default(T);
                    return false;
                }
            }
            catch (AggregateException exception)
            {
                // Rethrows the function's own exception with its stack trace instead of the
                // AggregateException wrapper
                ExceptionDispatchInfo.Capture(exception.InnerException).Throw();
            }

            result = task.Result;
            return true;
        }
    }
}

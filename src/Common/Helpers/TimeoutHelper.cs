using System;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;

namespace Common.Helpers
{
    public static class TimeoutHelper
    {
        /// <summary>
        /// Runs the function with a time limit: false when it did not finish in time
        /// </summary>
        public static bool TimeoutFunc<T>(Func<T> func, int timeoutMs, out T result)
        {
            var task = Task.Run(func);
            try
            {
                if (!task.Wait(timeoutMs))
                {
                    result = default(T);
                    return false;
                }
            }
            catch (AggregateException exception)
            {
                ExceptionDispatchInfo.Capture(exception.InnerException).Throw();
            }

            result = task.Result;
            return true;
        }
    }
}

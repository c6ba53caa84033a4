/*
 * Two small async and command helpers: one polls a condition on a background task until it holds,
 * is cancelled or times out, and one runs a command only after its own CanExecute check passes.
 */
using System;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace GALVEFEN.MobileFramework
{
    public static class AsyncUtilities
    {
        public static async Task WaitFor(Func<bool> func, CancellationToken token, TimeSpan timeout, bool throwExeception)
        {
            await Task.Run(async () =>
            {
                var start = DateTime.Now;
                // The condition is tested before any delay, so an already-true func returns at
                // once, and cancellation ends the loop quietly instead of throwing.
                while(!func() && !token.IsCancellationRequested)
                {
                    await Task.Delay(10);
                    // Elapsed time is checked only after each 10 ms sleep, so with a 100 ms
                    // timeout the loop runs about ten polls before it gives up.
                    if(DateTime.Now - start > timeout)
                    {
                        if (throwExeception)
                            throw new TimeoutException();
                        else
                            break;
                    }
                }
            });
        }
    }

    public static class CommandExtensions
    {
        /// <summary>
        /// Command extensions.
        /// </summary>
        /// <param name="command">Command.</param>
        /// <param name="canParams">Parameter used to check if the command can execute.</param>
        /// <param name="execParams">Parameters used to execute the command.</param>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        public static bool TryExecuteCommand<T>(this Bindings.Command<T> command, object canParams, object execParams)
        {
            // The check and the execution take separate arguments; the return value tells the
            // caller whether Execute ran.
            if (command.CanExecute(canParams))
            {
                command.Execute(execParams);
                return true;
            }

            return false;
        }
    }
}

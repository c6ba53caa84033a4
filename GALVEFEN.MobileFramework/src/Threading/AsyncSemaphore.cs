/*
 * Awaitable counting semaphore. WaitAsync takes a permit at once while the count is positive;
 * otherwise it queues a TaskCompletionSource and returns its task. Release hands its permit
 * straight to the oldest queued waiter in FIFO order and raises the count only when no one is
 * waiting. Every access to the count and queue happens under a lock on the queue.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GALVEFEN.MobileFramework.Threading
{
    public class AsyncSemaphore
    {
        /// <summary>
        /// One shared completed task is returned for each immediate acquire instead of allocating a
        /// new one.
        /// </summary>
        static Task completedTask = Task.FromResult(true);
        Queue<TaskCompletionSource<bool>> waiters = new Queue<TaskCompletionSource<bool>>();
        int currentCount;

        public AsyncSemaphore(int initialCount)
        {
            // A zero or negative initial count makes the first waiters queue until enough Release
            // calls arrive.
            currentCount = initialCount;
        }

        public Task WaitAsync()
        {
            lock (waiters)
            {
                if (currentCount > 0)
                {
                    --currentCount;
                    return completedTask;
                }
                else
                {
                    var w = new TaskCompletionSource<bool>();
                    waiters.Enqueue(w);
                    return w.Task;
                }
            }
        }

        public void Release()
        {
            TaskCompletionSource<bool> toRelease = null;
            lock (waiters)
                if (waiters.Count > 0)
                    toRelease = waiters.Dequeue();
                else
                    ++currentCount;
            // SetResult runs outside the lock, so continuations resuming the waiter cannot run
            // while the lock is held.
            if (toRelease != null)
                toRelease.SetResult(true);
        }
    }
}

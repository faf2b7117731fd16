/*
 * Provides an awaitable mutual-exclusion lock: a one-slot semaphore admits one holder at a time,
 * and disposing the object that LockAsync yields releases it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace AlroNia.Core.Helpers
{
    public sealed class AsyncLock
    {
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);
        private readonly Task<IDisposable> _releaser;

        public AsyncLock()
        {
            _releaser = Task.FromResult((IDisposable)new Releaser(this));
        }

        public Task<IDisposable> LockAsync()
        {
            var waitTask = _semaphore.WaitAsync();
            // If the semaphore was free, the wait is already complete and the cached task is
            // returned without allocating; otherwise a synchronous continuation yields the same
            // releaser once the lock is acquired.
            return waitTask.IsCompleted ? _releaser :
                waitTask.ContinueWith((_, state) => (IDisposable)state,
                    _releaser.Result, CancellationToken.None,
                    TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
        }

        private sealed class Releaser : IDisposable
        {
            private readonly AsyncLock m_toRelease;
            internal Releaser(AsyncLock toRelease) { m_toRelease = toRelease; }
            public void Dispose() { m_toRelease._semaphore.Release(); }
        }
    }
}

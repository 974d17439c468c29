// Stand-in for ET's async tasks: ETTask, ETTask<T> and ETVoid with their async method builders,
// and ETTaskCompletionSource. Continuations run on the thread that completes the task (the main
// thread here: network and timer results are completed from the frame loop). Coroutine() starts
// a task without awaiting it and logs its exception, as does an ETVoid method.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace ETModel
{
    [AsyncMethodBuilder(typeof(ETAsyncTaskMethodBuilder))]
    public class ETTask : ICriticalNotifyCompletion
    {
        private static readonly ETTask completed = new ETTask { IsCompleted = true };
        private Action continuation;
        private ExceptionDispatchInfo exception;

        public static ETTask CompletedTask => completed;

        public bool IsCompleted { get; private set; }

        public bool IsFaulted => this.exception != null;

        public Exception Exception => this.exception?.SourceException;

        public ETTask GetAwaiter() => this;

        public void GetResult()
        {
            this.CheckResult();
        }

        protected void CheckResult()
        {
            if (!this.IsCompleted)
            {
                throw new InvalidOperationException("ETTask is not completed");
            }
            this.exception?.Throw();
        }

        public void OnCompleted(Action action)
        {
            if (this.IsCompleted)
            {
                action();
                return;
            }
            this.continuation += action;
        }

        public void UnsafeOnCompleted(Action action) => this.OnCompleted(action);

        protected bool Complete(Exception e)
        {
            if (this.IsCompleted)
            {
                return false;
            }
            if (e != null)
            {
                this.exception = ExceptionDispatchInfo.Capture(e);
            }
            this.IsCompleted = true;
            Action action = this.continuation;
            this.continuation = null;
            action?.Invoke();
            return true;
        }

        internal bool TrySetResult() => this.Complete(null);

        internal bool TrySetException(Exception e) => this.Complete(e);

        /// <summary>
        /// Fire and forget: an exception of the task is logged.
        /// </summary>
        public void Coroutine()
        {
            this.OnCompleted(() =>
            {
                if (this.exception != null)
                {
                    Log.Error(this.exception.SourceException);
                }
            });
        }
    }

    [AsyncMethodBuilder(typeof(ETAsyncTaskMethodBuilder<>))]
    public class ETTask<T> : ETTask
    {
        private T result;

        public new ETTask<T> GetAwaiter() => this;

        public new T GetResult()
        {
            this.CheckResult();
            return this.result;
        }

        internal bool TrySetResult(T value)
        {
            if (this.IsCompleted)
            {
                return false;
            }
            this.result = value;
            return this.Complete(null);
        }

    }

    [AsyncMethodBuilder(typeof(AsyncETVoidMethodBuilder))]
    public struct ETVoid
    {
        /// <summary>
        /// An ETVoid method already runs on its own; this only marks the call as fire and forget.
        /// </summary>
        public void Coroutine()
        {
        }
    }

    public class ETTaskCompletionSource
    {
        public ETTask Task { get; } = new ETTask();

        public void SetResult()
        {
            if (!this.Task.TrySetResult())
            {
                throw new InvalidOperationException("task already completed");
            }
        }

        public void SetException(Exception e)
        {
            if (!this.Task.TrySetException(e))
            {
                throw new InvalidOperationException("task already completed");
            }
        }

        public bool TrySetResult() => this.Task.TrySetResult();

        public bool TrySetException(Exception e) => this.Task.TrySetException(e);
    }

    public class ETTaskCompletionSource<T>
    {
        public ETTask<T> Task { get; } = new ETTask<T>();

        public void SetResult(T result)
        {
            if (!this.Task.TrySetResult(result))
            {
                throw new InvalidOperationException("task already completed");
            }
        }

        public void SetException(Exception e)
        {
            if (!this.Task.TrySetException(e))
            {
                throw new InvalidOperationException("task already completed");
            }
        }

        public bool TrySetResult(T result) => this.Task.TrySetResult(result);

        public bool TrySetException(Exception e) => this.Task.TrySetException(e);
    }

    public struct ETAsyncTaskMethodBuilder
    {
        private ETTask task;

        public static ETAsyncTaskMethodBuilder Create() => new ETAsyncTaskMethodBuilder { task = new ETTask() };

        public ETTask Task => this.task;

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
        {
            stateMachine.MoveNext();
        }

        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }

        public void SetResult() => this.task.TrySetResult();

        public void SetException(Exception e) => this.task.TrySetException(e);

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            awaiter.OnCompleted(Box(ref stateMachine));
        }

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            awaiter.UnsafeOnCompleted(Box(ref stateMachine));
        }

        /// <summary>
        /// The state machine is boxed with its state already saved, so resuming the box goes on
        /// from the await.
        /// </summary>
        internal static Action Box<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
        {
            IAsyncStateMachine boxed = stateMachine;
            return boxed.MoveNext;
        }
    }

    public struct ETAsyncTaskMethodBuilder<T>
    {
        private ETTask<T> task;

        public static ETAsyncTaskMethodBuilder<T> Create() => new ETAsyncTaskMethodBuilder<T> { task = new ETTask<T>() };

        public ETTask<T> Task => this.task;

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
        {
            stateMachine.MoveNext();
        }

        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }

        public void SetResult(T result) => this.task.TrySetResult(result);

        public void SetException(Exception e) => this.task.TrySetException(e);

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            awaiter.OnCompleted(ETAsyncTaskMethodBuilder.Box(ref stateMachine));
        }

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            awaiter.UnsafeOnCompleted(ETAsyncTaskMethodBuilder.Box(ref stateMachine));
        }
    }

    public struct AsyncETVoidMethodBuilder
    {
        public static AsyncETVoidMethodBuilder Create() => default;

        public ETVoid Task => default;

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
        {
            stateMachine.MoveNext();
        }

        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }

        public void SetResult()
        {
        }

        public void SetException(Exception e) => Log.Error(e);

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            awaiter.OnCompleted(ETAsyncTaskMethodBuilder.Box(ref stateMachine));
        }

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            awaiter.UnsafeOnCompleted(ETAsyncTaskMethodBuilder.Box(ref stateMachine));
        }
    }
}

// Stand-in for Addressables' ResourceManagement (AsyncOperationHandle<T>, AsyncOperationStatus): handles that are already done, see README.md.
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus
    {
        None,
        Succeeded,
        Failed
    }

    // Every operation of the stand-in completes before its handle is returned.
    public struct AsyncOperationHandle<TObject>
    {
        private readonly AsyncOperationStatus m_Status;
        private readonly TObject m_Result;
        private readonly Exception m_Exception;

        private AsyncOperationHandle(AsyncOperationStatus status, TObject result, Exception exception)
        {
            m_Status = status;
            m_Result = result;
            m_Exception = exception;
        }

        internal static AsyncOperationHandle<TObject> FromResult(TObject result)
        {
            return new AsyncOperationHandle<TObject>(AsyncOperationStatus.Succeeded, result, null);
        }

        internal static AsyncOperationHandle<TObject> FromException(Exception exception)
        {
            return new AsyncOperationHandle<TObject>(AsyncOperationStatus.Failed, default, exception);
        }

        /// <summary>
        /// A default handle reads as Status None and IsDone false here, whereas in Addressables
        /// reading an invalid handle throws; in this stub only Task throws.
        /// </summary>
        public AsyncOperationStatus Status => m_Status;

        public bool IsDone => m_Status != AsyncOperationStatus.None;

        public TObject Result => m_Result;

        public Task<TObject> Task
        {
            get
            {
                switch (m_Status)
                {
                    case AsyncOperationStatus.Succeeded:
                        return System.Threading.Tasks.Task.FromResult(m_Result);
                    case AsyncOperationStatus.Failed:
                        return System.Threading.Tasks.Task.FromException<TObject>(m_Exception);
                    default:
                        throw new InvalidOperationException("Attempting to use an invalid operation handle");
                }
            }
        }

        public TObject WaitForCompletion()
        {
            return m_Result;
        }

        // `await handle` (UniTask's Addressables extension in Unity).
        public TaskAwaiter<TObject> GetAwaiter()
        {
            return Task.GetAwaiter();
        }
    }
}

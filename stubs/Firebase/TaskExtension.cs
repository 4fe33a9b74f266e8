// Stand-in for the Firebase Unity SDK's Firebase.Extensions.TaskExtension: ContinueWithOnMainThread runs the continuation on a later engine frame (never on a thread-pool thread).
using System;
using System.Threading.Tasks;
using StandIns;

namespace Firebase.Extensions
{
    public static class TaskExtension
    {
        public static Task ContinueWithOnMainThread(this Task task, Action<Task> continuation)
        {
            TaskCompletionSource<bool> done = new TaskCompletionSource<bool>();
            task.ContinueWith(t => ServiceCallbacks.Post(() =>
            {
                try { continuation(t); done.SetResult(true); }
                catch (Exception e) { done.SetException(e); throw; }
            }), TaskContinuationOptions.ExecuteSynchronously);
            return done.Task;
        }

        public static Task ContinueWithOnMainThread<T>(this Task<T> task, Action<Task<T>> continuation)
        {
            return ContinueWithOnMainThread((Task)task, t => continuation((Task<T>)t));
        }
    }
}

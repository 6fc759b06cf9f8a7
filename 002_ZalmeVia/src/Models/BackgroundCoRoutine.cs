using Caliburn.Micro;
using System;
using System.ComponentModel;

namespace ZalmeVia.Models
{
    /// <summary>
    /// Runs the action on a BackgroundWorker and raises Completed when the worker finishes, on the
    /// thread the worker uses to report completion, with any exception of the action as its Error.
    /// </summary>
    public class BackgroundCoRoutine : IResult
    {
        private readonly System.Action action;
        public event EventHandler<ResultCompletionEventArgs> Completed = delegate { };
        public BackgroundCoRoutine(System.Action action)
        {
            this.action = action;
        }
        public void Execute(CoroutineExecutionContext context)
        {
            // Disposing right after the start does not stop the work already queued.
            using (BackgroundWorker worker = new BackgroundWorker())
            {
                worker.DoWork += (s, e) => action();
                worker.RunWorkerCompleted += (s, e) => Completed(this, new ResultCompletionEventArgs { Error = e.Error });
                worker.RunWorkerAsync();
            }
        }
    }
}

// Stand-in for Silverlight 2's System.Windows.Threading: the plug-in's one UI dispatcher. Its queue runs at the
// start of each frame and is also the UI thread's SynchronizationContext, so WCF completions arrive on it.
using System.Collections.Concurrent;
using System.Threading;

namespace System.Windows.Threading
{
    public sealed class Dispatcher
    {
        private static readonly Dispatcher _current = new Dispatcher();
        private readonly ConcurrentQueue<Action> _queue = new ConcurrentQueue<Action>();

        internal static Dispatcher Current
        {
            get { return _current; }
        }

        public void BeginInvoke(Action a)
        {
            _queue.Enqueue(a);
        }

        /// <summary>
        /// Runs the work queued before this frame; work it queues waits for the next frame.
        /// </summary>
        internal void RunQueued(Action<Action> run)
        {
            Action work;
            for (int count = _queue.Count; count > 0 && _queue.TryDequeue(out work); count--)
            {
                run(work);
            }
        }

        internal void Clear()
        {
            Action work;
            while (_queue.TryDequeue(out work))
            {
            }
        }
    }

    /// <summary>
    /// Posts to the dispatcher's queue.
    /// </summary>
    internal sealed class DispatcherSynchronizationContext : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object state)
        {
            Dispatcher.Current.BeginInvoke(() => d(state));
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }
    }
}

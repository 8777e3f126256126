using System.Threading;

namespace Bola.Goblin
{
    /// <summary>
    /// Owns one thread that runs the subclass's RunThread. Start may be called only once, because a
    /// thread cannot be restarted.
    /// </summary>
    public abstract class BaseThread
    {
        //This is the thread that this client object runs on.  RunThread encapsulates the Run process.
        private Thread _thread;

        public abstract void RunThread();

        //base constructor for Client Threads.  Creates a new Thread for this client.
        protected BaseThread()
        {
            _thread = new Thread(new ThreadStart(RunThread));
        }

        //start thread.
        public void Start()
        {
            _thread.Start();
        }

        //used for waiting for object to finish.
        public void Join()
        {
            _thread.Join();
        }

        //is this object current alive?
        public bool IsAlive
        {
            get { return _thread.IsAlive; }
        }

        //end thread.
        public void Abort()
        {
            _thread.Abort();
        }
    }

}

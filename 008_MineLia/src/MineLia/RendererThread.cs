using System.Threading;


namespace MineLia
{
	/// <summary>
	/// Wraps a background Thread together with a native ManagedThread of the same name, so that the
	/// native side is attached only while Run executes.
	/// </summary>
	public class RendererThread
	{
        private cscontext3d.ManagedThread managedThread;
		private Thread thread;
		private ThreadStarter threadStarter;
        private ThreadStart start;
		private ParameterizedThreadStart paramStart;

		protected RendererThread (string name_)
		{
            threadStarter = new ThreadStarter(this);			
			managedThread = new cscontext3d.ManagedThread (name_);
            // IsBackground means this thread never keeps the process alive at shutdown.
            thread = new Thread(threadStarter.Run) { IsBackground = true };
			thread.Name = name_;
		}

        public RendererThread (string name_, ThreadStart start_):this(name_)
		{
			start = start_;
		}

		public RendererThread (string name_, ParameterizedThreadStart start_):this(name_)
		{
			paramStart = start_;
		}

		public string Name {
			get {
				return thread.Name;
			}
			private set {
				thread.Name = value;
			}
		}

		/// <summary>
		/// Start this thread
		/// </summary>
		public void Start ()
		{
			// The ThreadStarter is passed as the start argument, but its Run reads its own fields
			// and ignores that argument.
			thread.Start (threadStarter);
		}

		/// <summary>
		/// Start this thread with start arguments
		/// </summary>
		/// <param name="arg_"></param>
		public void Start (object arg_)
		{
            // Arguments must be set before the thread starts. The delegate given to the constructor
            // selects which Run is called; without one, a null argument selects the parameterless Run.
            threadStarter.AddArgs (arg_);
			thread.Start (threadStarter);
		}

		/// <summary>
		/// Stop this thread
		/// </summary>
		public void Stop ()
		{
			Interrupt ();
			Join ();
		}

		/// <summary>
		/// Join this thread
		/// </summary>
		public void Join ()
		{
			thread.Join ();
		}

		/// <summary>
		/// Interrupt this thread
		/// </summary>
		public void Interrupt ()
		{
			// The native flag is set first, so loops polling IsInterrupted see it. The managed
			// interrupt then wakes a blocking wait with ThreadInterruptedException.
			managedThread.interrupt ();
			thread.Interrupt ();
		}

        /// <summary>
        /// Check if thread is interrupted
        /// </summary>
        /// <returns>True if thread is interrupted, otherwise false</returns>
        public bool IsInterrupted ()
        {
        return managedThread.isInterrupted();
        }


        /// <summary>
        /// Can be override, will be called from the actuall Thread object 
        /// </summary>
        protected virtual void Run ()
		{
			start ();
		}

        /// <summary>
        /// Can be override, will be called from the actuall Thread object
        /// </summary>
        /// <param name="arg_">parameter from start function, null if not set</param>
        protected virtual void Run (object arg_)
		{
			paramStart (arg_);
		}

        private class ThreadStarter
        {
            private RendererThread thread;
            private object parameters;

            public ThreadStarter(RendererThread thread_)
            {
                this.thread = thread_;
            }

            public void AddArgs(object args_)
            {
                parameters = args_;
            }

            /// <summary>
            /// Attach comes before any user code, and detach sits in finally, so the native thread
            /// is detached even when Run throws.
            /// </summary>
            public void Run(object starter)
            {
                thread.managedThread.attachThread();
                try
                {
                    if (thread.paramStart != null || (thread.start == null && parameters != null))
                    {
                        thread.Run(parameters);
                    }
                    else
                    {
                        thread.Run();
                    }
                }
                finally
                {
                    thread.managedThread.detachThread();
                }
            }
        }
	}
}

/*
 * Extends ProgressHandler with an empty title and the supplied bar handler, and adds a
 * BackgroundWorker that models how long a splash lasts. StartSplash runs the worker, which checks
 * for cancellation every 20 ms. CloseSplash reports 100 and then requests cancellation, which ends
 * that loop. The progress and completion handlers have empty bodies, so the worker only measures
 * the span between the two calls.
 */
using System.ComponentModel;
using Rennetor.ComAddIn.AddIn;
using Rennetor.ComAddIn.AddIn.ProgressHandling;
using Rennetor.InventorOneWindowAddIn.Commands;

namespace Rennetor.InventorOneWindowAddIn
{
    internal class InventorProgressHandler : ProgressHandler
    {
        private CsResources m_csResources;
        private readonly BackgroundWorker m_splashBackGroundWorker = new BackgroundWorker();

        public InventorProgressHandler(IProgressBarHandler progressBarHandler, CsResources csResources)
            : base("", progressBarHandler)
        {
            m_csResources = csResources;
            SplashTopMost = true;
            // Both flags must be true, because BackgroundWorker throws InvalidOperationException
            // from ReportProgress and CancelAsync when they are false.
            m_splashBackGroundWorker.WorkerReportsProgress = true;
            m_splashBackGroundWorker.WorkerSupportsCancellation = true;
            m_splashBackGroundWorker.DoWork += m_splashBackGroundWorker_DoWork;
            m_splashBackGroundWorker.ProgressChanged += m_splashBackGroundWorker_ProgressChanged;
            m_splashBackGroundWorker.RunWorkerCompleted += m_splashBackGroundWorker_RunWorkerCompleted;
        }

        public bool SplashTopMost { get; set; }

        /// <summary>
        /// The splash stays up while the worker runs: until CloseSplash cancels it.
        /// </summary>
        private void m_splashBackGroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            while (!m_splashBackGroundWorker.CancellationPending)
            {
                System.Threading.Thread.Sleep(20);
            }
            // Marks the run as cancelled, so RunWorkerCompleted receives Cancelled set to true
            // rather than a normal result.
            e.Cancel = true;
        }

        private void m_splashBackGroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        private void m_splashBackGroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        public void StartSplash()
        {
            // RunWorkerAsync throws InvalidOperationException if the worker is still busy, so
            // StartSplash cannot be called again before a previous splash has finished.
            m_splashBackGroundWorker.RunWorkerAsync();
        }

        public void CloseSplash()
        {
            m_splashBackGroundWorker.ReportProgress(100);
            m_splashBackGroundWorker.CancelAsync();
        }
    }

}

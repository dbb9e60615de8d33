/*
 * Wraps one Inventor progress bar behind IProgressBarHandler and maps the caller's start..end
 * range onto Inventor's fixed 100 steps. Every method locks the same object, so calls from
 * different threads see a consistent bar. StartProgressBar creates the bar only when none is open,
 * UpdateProgressValue advances it step by step, and EndProgressBar closes and clears it so that a
 * later start can create a new one.
 */
using System;
using Rennetor.ComAddIn.AddIn.ProgressHandling;

namespace Rennetor.InventorOneWindowAddIn
{
    internal class InventorProgressBarHandler : IProgressBarHandler
    {
        private readonly object m_progressBarLock = new object();
        private Inventor.ProgressBar m_progressBar;
        private Inventor.Application m_inventorApplication;

        /// <summary>
        /// Caller units covered by one of the bar's 100 steps, set to (end - start) / 100 when the
        /// bar starts.
        /// </summary>
        private double m_currentProgressIncrementValue;
        private double m_currentProgressValue;

        public InventorProgressBarHandler(Inventor.Application inventorApplication)
        {
            m_inventorApplication = inventorApplication;
        }

        public void StartProgressBar(int start, int end, string title)
        {
            lock (m_progressBarLock)
            {
                // A Start call made while a bar is already open is ignored, so the existing bar,
                // its step size and its current value are kept.
                if (m_progressBar == null)
                {
                    if (end <= start)
                        throw new ArgumentOutOfRangeException(string.Format("Progress {0} value cannot be equal or larger than {1} value",start,end ));
                    // For example, start 0 and end 50 give 0.5 units per step, so moving the value
                    // from 0 to 50 takes 100 steps.
                    m_currentProgressIncrementValue = ((double) (end - start)) / 100;
                    m_currentProgressValue = 0;
                    m_progressBar = m_inventorApplication.CreateProgressBar(true, 100, title);
                }
            }
        }

        /// <summary>
        /// Called to end progress bar handling
        /// </summary>
        public void EndProgressBar()
        {
            lock (m_progressBarLock)
            {
                if (m_progressBar != null)
                {
                    m_progressBar.Message = "";
                    m_progressBar.Close();
                    // Null marks that no bar is open, which lets the next StartProgressBar create
                    // a fresh one and makes the update methods do nothing until then.
                    m_progressBar = null;
                    m_currentProgressValue = 0;
                }
            }
        }

        public bool IsProgressBarStarted()
        {
            lock (m_progressBarLock)
            {
                return m_progressBar != null;
            }
        }

        /// <summary>
        /// Update the progress with value from 0 to 100
        /// </summary>
        public void UpdateProgressValue(int progressValue)
        {

            lock (m_progressBarLock)
            {
                if (m_progressBar != null)
                {
                    // Each UpdateProgress call advances one step and adds the step size, so the
                    // loop runs until the tracked value reaches the target. For example, with a
                    // step of 0.5, a value of 0 and a target of 2, it makes 4 calls. A target at
                    // or below the tracked value makes no calls, so the bar never moves back.
                    while (m_currentProgressValue < progressValue)
                    {
                        m_progressBar.UpdateProgress();
                        m_currentProgressValue += m_currentProgressIncrementValue;
                    }
                }
            }
        }

        public void UpdateProgressTitle(string progressTitle)
        {
            lock (m_progressBarLock)
            {
                if (m_progressBar != null)
                {
                    m_progressBar.Message = progressTitle;
                }
            }
        }
    }
}

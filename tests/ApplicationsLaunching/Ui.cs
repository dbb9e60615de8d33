using System;
using System.Linq;
using System.Windows.Forms;

namespace Tests.ApplicationsLaunching
{
    /// <summary>
    /// Plays the user's part in the dialogs that the code under test shows modally: each step gets
    /// the shown forms in turn until it takes one (returns true). Runs from a timer of the calling
    /// thread, which the modal loops pump; closes every form when a step waits too long.
    /// </summary>
    static class Ui
    {
        /// <returns>the script's timer: disposing it stops a script whose steps were not all taken</returns>
        public static Timer Script(params Func<Form, bool>[] steps)
        {
            var timer = new Timer { Interval = 200 };
            int step = 0;
            DateTime deadline = DateTime.Now.AddSeconds(30);
            timer.Tick += (s, e) =>
            {
                if (step == steps.Length || DateTime.Now > deadline)
                {
                    timer.Dispose();
                    if (step < steps.Length)
                        foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
                            open.Close();
                    return;
                }
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (form.Visible && steps[step](form))
                    {
                        step++;
                        deadline = DateTime.Now.AddSeconds(30);
                        break;
                    }
                }
            };
            timer.Start();
            return timer;
        }

        public static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }
    }
}

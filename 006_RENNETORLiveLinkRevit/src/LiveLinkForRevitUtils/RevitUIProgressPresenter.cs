using System;
using System.Windows;
using RENNETOR.LiveLink.Revit.Interfaces;

namespace LiveLinkForRevitUtils
{
    /// <summary>The progress of work that runs without a dialog: it keeps the values and reports each change.</summary>
    public class RevitUIProgressPresenter : IProgressPresenter
    {
        public double ProgressValue { get; set; }

        public string ProgressMessage { get; set; }

        public Visibility ProgressVisibility { get; set; }

        public Action OnProgressChange { get; set; }
    }
}

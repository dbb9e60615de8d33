/*
 * A controller contract whose OnProgressChanged has the standard (object, EventArgs) handler
 * shape, so it can subscribe to an EventHandler event. DeregisterEvents is declared next to it.
 */
using System;
using Rennetor.LiveLink.Excel.Core;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    public interface IProgressDialogController : IFormController
    {
        void DeregisterEvents();
        void OnProgressChanged(object sender, EventArgs e);
    }
}

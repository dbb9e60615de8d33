/*
 * A status source with fixed texts, an image and an icon, plus two writable flags for model-loaded
 * and server-connected state. Status rows come from GetStatusData as KeyValue pairs. RefreshStatus
 * returns nothing, so refreshed state can only be read back through the other members.
 */
using System.Collections.Generic;
using System.Drawing;
using Rennetor.LiveLink.Excel.Core;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    public interface IModelBackstageStatus
    {
        string Title { get; }

        Bitmap Image { get; }

        string Description { get; }

        Icon FormIcon { get; }

        string Label { get; }

        string OkButton { get; }

        bool IsModelLoaded { get; set; }
        bool ConnectedToServer { get; set; }

        List<KeyValue> GetStatusData();

        string GetPortLabel();

        string GetServerLabel();

        string ServerPortInformation { get; }

        void RefreshStatus();
    }
}

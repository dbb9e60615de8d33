/*
 * Repeats the members of IModelBackstageStatus as settable properties: title, icon, image,
 * description, label and OK text. Table rows come as KeyValue pairs, plus server and port
 * captions.
 */
using System.Collections.Generic;
using Rennetor.LiveLink.Excel.Core;
using System.Drawing;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    public interface IStatusView
    {
        string Title { get; set; }

        Icon FormIcon { get; set; }

        Bitmap Image { get; set; }

        string Description { get; set; }

        List<KeyValue> TableData { get; set; }

        string OkButton { get; set; }

        string Label { get; set; }

        string ServerLabel { get; set; }

        string PortLabel { get; set; }
    }
}

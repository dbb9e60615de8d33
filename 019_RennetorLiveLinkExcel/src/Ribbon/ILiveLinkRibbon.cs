/*
 * Most members take an IRibbonControl and return that control's label, image, tips, keytip,
 * content, or enable and visibility state, in the Office ribbon callback shape. Ribbon_Load
 * receives an IRibbonUI, and RibbonUI exposes one. Beyond callbacks, SetMenusAndButtons takes a
 * model service, and UpdateRibbon takes a filename. EnableControls can leave always-on controls
 * alone, and SetLanguage can also invalidate the ribbon. Backstage visibility, model status and
 * the plot group tag are tracked through separate members.
 */
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Microsoft.Office.Core;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Encapsulates the callback functions used when setting up
    /// the LiveLink for Excel ribbon.
    /// </summary>
    public interface ILiveLinkRibbon {
        bool IsBackstageShown { get; set; }

        void DynamicMenuItemSelected(IRibbonControl control);

        string GetContent(IRibbonControl control);

        string GetDescription(IRibbonControl control);

        bool GetEnableState(IRibbonControl control);

        string GetFilenameScreentip(IRibbonControl control);

        string GetFilenameSupertip(IRibbonControl control);

        string GetFilenameText(IRibbonControl control);

        object GetImage(IRibbonControl control);

        object GetModelStatusImage(IRibbonControl control);

        string GetKeytip(IRibbonControl control);

        string GetLabel(IRibbonControl control);

        string GetModelStatusLabel(IRibbonControl control);

        string GetScreentip(IRibbonControl control);

        string GetSupertip(IRibbonControl control);

        string GetTabLabel(IRibbonControl control);

        bool GetVisibilityState(IRibbonControl control);

        void Ribbon_Load(IRibbonUI ribbonUI);

        void RibbonClickCallback(IRibbonControl control);

        IRibbonUI RibbonUI { get; }

        void SetMenusAndButtons(IRennetorModelService rennetorModelService);

        void SetNoFile();

        void RefreshBackstageModelStatus();

        string PlotGroupTag { get; set; }

        void EnableControls(bool enable, bool protectAlwaysOnControls = true);

        void UpdateRibbon(string filename);

        void SetLanguage(bool languagechanged, bool invalidateRibbon = false);

        void EnableCloseAndServerApplicationControls(bool enable);

        void Init();

        void ShowHelp(string topicMarker);
    }
}

/*
 * Exposes read-only identification strings: connect string, version values, a registry-related
 * version entry and the ribbon tab text.
 */
namespace Rennetor.LiveLink.Excel.Core.Interfaces {
    public interface ILiveLinkVersionInfo {
        string RennetorConnectString { get; }
        string RennetorV { get; }
        string RennetorVersionRegistry { get; }
        string LiveLinkVersion { get; }
        string RibbonTabText { get; }
    }
}

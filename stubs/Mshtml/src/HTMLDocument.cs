// Stand-in for the HTML engine's COM interop library (assembly Microsoft.mshtml, namespace mshtml):
// the document of a web browser control, through which the desktop client (009) reads the text of
// the page shown. Only what 009 calls.
namespace mshtml
{
    public interface HTMLDocument
    {
        IHTMLElement body { get; }
    }
}

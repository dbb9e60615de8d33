// Stand-in for the HTML engine's COM interop library (namespace mshtml): an element of a page, of
// which the desktop client (009) reads the text.
namespace mshtml
{
    public interface IHTMLElement
    {
        string innerText { get; }
    }
}

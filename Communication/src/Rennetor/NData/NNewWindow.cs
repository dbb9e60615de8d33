namespace Rennetor.NData
{
    /// <summary>
    /// A main window the server opens: its tag, the client's own tag for it when the client opened it,
    /// and whether it shares the primary window's model.
    /// </summary>
    public class NNewWindow
    {
        public string WindowTag { get; set; }

        public string WindowClientTag { get; set; }

        public string XTag { get; set; }

        public bool ShareWithPrimary { get; set; }
    }
}

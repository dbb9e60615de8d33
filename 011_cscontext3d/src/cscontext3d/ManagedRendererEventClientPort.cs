/*
 * Gives the client port an empty doOnDispose step that does nothing.
 */
namespace cscontext3d
{
    public partial class ManagedRendererEventClientPort
    {
        private void doOnDispose()
        {
        }
    }
}

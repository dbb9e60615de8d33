/*
 * Replies to a clipboard image request with a success flag and the image path, routed over the
 * CLIENT_IMPORTANT logical channel.
 */
namespace Rennetor.Command
{
	public class ClipboardImageResponseCommand : BridgeCommand
	{
		public ClipboardImageResponseCommand(bool tempImgSuccess, string imgPath)
			: base(CommandType.GetClipboardImageResponse)
		{
			AddParameter("TempImgSuccess", tempImgSuccess);
			AddParameter("ImgPath", imgPath);
		}

		public override Channel GetLogicalCommunicationChannel()
		{
			return Channel.CLIENT_IMPORTANT;
		}
	}
}

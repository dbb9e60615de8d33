/*
 * Starts one numbered step of graphics setup. Optional arguments are sent only when non-null, and
 * NewModel only when true.
 */
using Rennetor.Command;

namespace IxteTia.Bridge
{
	class InitializeGraphicsCommand : BridgeCommand
	{
		public InitializeGraphicsCommand(int step, string[] systemFonts, string objectToSelect, string desktopTag, bool makeNewModel) : base(CommandType.INITIALIZEGRAPHICS)
		{
			// DesktopAnswerHandler reports graphics as initialized when it gets the answer to step
			// 1.
			AddParameter("Step", step);

			if(systemFonts != null)
			{
				AddParameter("SystemFonts", systemFonts);
            }
			
			if(objectToSelect != null)
			{
				AddParameter("ObjectToSelect", objectToSelect);
			}

			if (desktopTag != null)
			{
				AddParameter("DesktopTag", desktopTag);
			}

			if(makeNewModel)
			{
				AddParameter("NewModel", true);
			}
		}
	}
}

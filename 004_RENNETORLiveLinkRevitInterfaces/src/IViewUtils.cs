/*
 * Gives the host window handle as an IntPtr and a way to activate the host application.
 */
using System;

namespace RENNETOR.LiveLink.Revit.Interfaces
{
	public interface IViewUtils
	{
		IntPtr GetRevitWindowHandle();
		void ActivateRevitApplication();
	}
}

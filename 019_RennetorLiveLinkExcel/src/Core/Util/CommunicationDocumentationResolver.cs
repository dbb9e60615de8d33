/*
 * Forwards help requests to the documentation client: a non-blank label opens that topic, and
 * anything else opens the help desk.
 */
using System;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Core.Util
{
	public class CommunicationDocumentationResolver : MarshalByRefObject, ICommunicationDocumentationResolver
	{
		/// <summary>
		/// A null lease lets this remoting object live as long as its application domain.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}

		public void ShowHelp(string label)
		{
			if (!string.IsNullOrWhiteSpace(label))
			{
				global::Communication.Communication.DocClient.DocRemoteClient.ShowHelp(label);
				return;
			}
			global::Communication.Communication.DocClient.DocRemoteClient.ShowHelpDesk();
		}
	}
}

/*
 * Opens LiveLink documentation, either a file from the local documentation folder or the online
 * pages, by handing the target to Process.Start. Both methods do nothing when fileName is null or
 * empty.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Core.Services
{
	[Guid("96479749-68A4-4D5A-906A-10F894A298F0")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public class DocumentationService : IDocumentationService
	{
		private readonly ICoreServiceBuilder _Builder;

		private readonly IConstants _Constants;

		public DocumentationService(ICoreServiceBuilder commonServiceBuilder)
		{
			if (commonServiceBuilder == null)
			{
				throw new ArgumentNullException("commonServiceBuilder");
			}
			this._Builder = commonServiceBuilder;
			this._Constants = this._Builder.CreateConstants();
		}

		public void OpenLocalDocumentation(string fileName)
		{
			if (string.IsNullOrEmpty(fileName))
			{
				return;
			}
			string documentationRoot = (new RennetorPathResolver(this._Constants)).GetDocumentationRoot();
			// A missing root or a missing file is ignored silently, with no error shown.
			if (!string.IsNullOrEmpty(documentationRoot))
			{
				string str = Path.Combine(documentationRoot, fileName);
				if (File.Exists(str))
				{
					Process.Start(str);
				}
			}
		}

		public void OpenOnlineDocumentation(string fileName)
		{
			if (string.IsNullOrEmpty(fileName))
			{
				return;
			}
			// The address is the online documentation format string filled in with the LiveLink
			// version.
			Uri uri = new Uri(string.Format(this._Constants.RennetorOnlineDocumentation, this._Constants.LiveLinkVersion));
			Process.Start(uri.ToString());
		}
	}
}

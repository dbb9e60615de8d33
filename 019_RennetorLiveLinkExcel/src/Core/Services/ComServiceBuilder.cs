/*
 * COM-creatable factory with a parameterless constructor that hands COM clients the LiveLink
 * services. One CoreServiceBuilder is made per factory and shared by every service created here
 * that takes a builder; the rest are built only from the arguments passed in. Each Create call
 * returns a new instance.
 */
using System;
using System.Runtime.InteropServices;
using Rennetor.LiveLink.Excel.Core;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using VelteLix;

namespace Rennetor.LiveLink.Excel.Core.Services
{
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("E67FFA66-7520-45B9-926C-A595B3D2E1AE")]
	[ComVisible(true)]
	public class ComServiceBuilder
	{
		private readonly ICoreServiceBuilder _Builder;

		public ComServiceBuilder()
		{
			this._Builder = new CoreServiceBuilder();
		}

		public BreakLinkService CreateBreakLinkService()
		{
			return new BreakLinkService(this._Builder);
		}

		/// <summary>
		/// Wraps a model passed in from COM; no builder is involved.
		/// </summary>
		public RennetorModelService CreateRennetorModelService(VelteLix.Model model)
		{
			return new RennetorModelService(model);
		}

		public DocumentationService CreateDocumentationService()
		{
			return new DocumentationService(this._Builder);
		}

		public ExportGraphicsFeature CreateExportGraphicsFeature(RennetorModelService rennetorModelService, string fileName, string tag)
		{
			return new ExportGraphicsFeature(rennetorModelService, fileName, tag);
		}

		public GraphicsExtractor CreateGraphicsExtractor(RennetorModelService rennetorModelService, string tag)
		{
			return new GraphicsExtractor(rennetorModelService, tag);
		}

		public ModelUpdateService CreateModelUpdateService(RennetorModelService rennetorModelService, bool setFrames, bool splitValue, bool results = false)
		{
			return new ModelUpdateService(this._Builder, rennetorModelService, setFrames, splitValue, results);
		}

		public ResultsActionCore CreateResultsAction()
		{
			return new ResultsActionCore();
		}
	}
}

/*
 * Shows the first available plot of a model and removes the plot nodes created for Excel.
 * ShowFirstPlot prefers the first result plot when results exist and some solution data is
 * present; otherwise it plots the first geometry. In either case PlotGroupTag records which node
 * was shown. Recognised server errors become dialogs, and anything else is rethrown to the caller.
 */
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using Rennetor.LiveLink.Excel.Core;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core.Util;
using RallaVik;
using VelteLix;

namespace Rennetor.LiveLink.Excel.Ribbon
{
	public sealed class PlotManager : IPlotManager
	{
		private readonly int _GeometryDetail;

		private readonly bool _ShowProgress;

		private readonly IConstants _Constants;
		private readonly ICoreServiceBuilder _Builder;
		private readonly ILocalisationResolver _Localisation;
		private readonly IRennetorModelService _RennetorModelService;
		private IDialogService _DialogService;
		private IGeometryPlotter _GeometryPlotter;

		public string PlotGroupTag
		{
			get;
			private set;
		}

		/// <summary>
		/// The localisation resolver, constants and dialog service are fetched from the builder
		/// once, here.
		/// </summary>
		public PlotManager(ICoreServiceBuilder coreServiceBuilder, IRennetorModelService rennetorModelService, bool showProgress, int geometryDetail)
		{
			if (coreServiceBuilder == null)
			{
				throw new ArgumentNullException("coreServiceBuilder");
			}
			if (rennetorModelService == null)
			{
				throw new ArgumentNullException("rennetorModelService");
			}
			this._Builder = coreServiceBuilder;
			this._RennetorModelService = rennetorModelService;
			this._ShowProgress = showProgress;
			this._GeometryDetail = geometryDetail;
			this._Localisation = this._Builder.CreateLocalisationResolver();
			this._Constants = this._Builder.CreateConstants();
			this._DialogService = this._Builder.CreateDialogService();
		}

		public void RemoveExcelPlots()
		{
			((AbstractModel)this._RennetorModelService.Model).mesh().remove(this._Constants.MeshTag);
			// A single constant tag names the mesh, dataset and result entries, so all three are
			// removed under it.
			this._RennetorModelService.Model.result().dataset().remove(this._Constants.MeshTag);
			this._RennetorModelService.Model.result().remove(this._Constants.MeshTag);
		}

		public void ShowFirstPlot()
		{
			CsException exception;
			try
			{
				string[] resultTags = this._RennetorModelService.Model.result().tags();
				// Result nodes alone are not enough: without solution data, the geometry is
				// plotted instead.
				if (resultTags.Length <= 0 || !this._RennetorModelService.AnySolutionData(true))
				{
					string[] geomTags = ((AbstractModel)this._RennetorModelService.Model).geom().tags();
					// With neither usable results nor any geometry, nothing is shown and
					// PlotGroupTag keeps its previous value.
					if (geomTags.Length > 0)
					{
						this._GeometryPlotter = new GeometryPlotter(this._Builder, this._RennetorModelService, geomTags[0], this._ShowProgress, this._GeometryDetail);
						this._GeometryPlotter.Execute();
						this.PlotGroupTag = this._GeometryPlotter.PlotGeomTag;
					}
				}
				else
				{
					((PropFeature)this._RennetorModelService.Model.result(resultTags[0])).set("window", "window1");
					((PropFeature)this._RennetorModelService.Model.result(resultTags[0])).set("windowtitle", ((PropFeature)this._RennetorModelService.Model.result(resultTags[0])).getString("title"));
					// Before running, the plot is assigned to window1 and given its own title as
					// the window title.
					this._RennetorModelService.Model.result(resultTags[0]).run();
					this.PlotGroupTag = resultTags[0];
				}
			}
			catch (CsServerException csServerException)
			{
				exception = csServerException;
				Debug.WriteLine(exception);
				// Server errors whose resource name matches one of these patterns are shown as
				// their localized error text.
				if (Regex.IsMatch(exception.MessageResource, "^Failed_to_connect_to_.+_Please_make_sure_.+_is_running$") || Regex.IsMatch(exception.MessageResource, "^No_document_open_in_.+$") || Regex.IsMatch(exception.MessageResource, "^The_.+_document_contains_no_geometry$") || Regex.IsMatch(exception.MessageResource, "^Internal_error_CAD_import$") || Regex.IsMatch(exception.MessageResource, "^No_active_configuration_found$"))
				{
					this._DialogService.ShowErrorDialog(this._Localisation.LocalizeError(exception.MessageResource));
				}
				else if (Regex.IsMatch(exception.MessageResource, "^A_problem_occurred_when_building_mesh_feature_.+$"))
				{
					// Mesh build failures show the server message plus its detail instead of a
					// localized text.
					string message = string.Format("{0}\n{1}", exception.Message, exception.GetDetailMessage());
					this._DialogService.ShowErrorDialog(message);
				}
				else
				{
					// Any other server error is rethrown unchanged after being written to debug
					// output.
					throw;
				}
			}
			catch (UnexpectedServerException unexpectedServerException)
			{
				exception = unexpectedServerException;
				Debug.WriteLine(exception);
				throw;
			}
		}
	}
}

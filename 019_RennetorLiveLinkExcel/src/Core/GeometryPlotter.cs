using System;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Core
{
    /// <summary>
    /// Builds a geometry and shows it in a plot group of its own, as MeshPlotter does a mesh.
    /// </summary>
    public class GeometryPlotter : IGeometryPlotter
    {
        private const string GeometryPlotTag = "llexcel_geom";
        private readonly IRennetorModelService _RennetorModelService;
        private readonly string _GeometryTag;
        private readonly bool _ShowProgress;
        private readonly int _GeometryDetail;
        private readonly IModelUtil _ModelUtil;
        private readonly IRennetorConnectionServiceCore _ConnectionService;

        public GeometryPlotter(ICoreServiceBuilder coreServiceBuilder, IRennetorModelService rennetorModelService, string geometryTag,
            bool showProgress, int geometryDetail)
        {
            if (coreServiceBuilder == null) throw new ArgumentNullException("coreServiceBuilder");
            if (rennetorModelService == null) throw new ArgumentNullException("rennetorModelService");
            _RennetorModelService = rennetorModelService;
            _GeometryTag = geometryTag;
            _ShowProgress = showProgress;
            _GeometryDetail = geometryDetail;
            _ModelUtil = coreServiceBuilder.CreateModelUtility();
            _ConnectionService = coreServiceBuilder.CreateRennetorConnectionServiceCore();
        }

        public string PlotGeomTag { get; private set; }

        public void Execute()
        {
            _ModelUtil.ShowProgress(_ShowProgress);
            var model = _RennetorModelService.Model;
            model.geom(_GeometryTag).run();
            var dimension = model.geom(_GeometryTag).getSDim();
            model.result().remove(GeometryPlotTag);
            model.result().create(GeometryPlotTag, dimension);
            model.result(GeometryPlotTag).set("data", "none");
            model.result(GeometryPlotTag).feature().create("geom1", "Geometry");
            model.result(GeometryPlotTag).feature("geom1").set("geom", _GeometryTag);
            model.result(GeometryPlotTag).feature("geom1").set("resolution", _GeometryDetail);
            if (_ConnectionService.IsGraphicsServer())
            {
                model.result(GeometryPlotTag).set("window", "window1");
            }
            model.result(GeometryPlotTag).set("windowtitle", "Geometry");
            model.result(GeometryPlotTag).run();
            PlotGeomTag = GeometryPlotTag;
        }
    }
}

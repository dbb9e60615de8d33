/*
 * Builds and shows a gray mesh plot for a named mesh in a Rennetor model. The constructor takes
 * every collaborator from the service builder once. Plot then meshes, checks the dimension,
 * rebuilds a dataset and plot group under one fixed tag, and runs it. PlotGroupTag is only set
 * once a plot has run, and then holds that fixed tag.
 */
using System;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core.Util;

namespace Rennetor.LiveLink.Excel.Core
{
    public class MeshPlotter : IMeshPlotter
    {
        private readonly IConstants _Constants;
        /// <summary>
        /// Null until a Plot call has finished, and a Plot that throws leaves it unchanged.
        /// </summary>
        public string PlotGroupTag { get; private set; }
        private readonly bool _ShowProgress;
        private readonly ICoreServiceBuilder _Builder;
        private readonly ILocalisationResolver _Localisation;
        private readonly IModelUtil _ModelUtil;
        private IRennetorConnectionServiceCore _ConnectionService;

        public MeshPlotter(ICoreServiceBuilder coreServiceBuilder, bool showProgress, string language)
        {
            if (coreServiceBuilder == null) throw new ArgumentNullException("coreServiceBuilder");
            _Builder = coreServiceBuilder;
            _ShowProgress = showProgress;
            _Localisation = _Builder.CreateLocalisationResolver(language);
            _ModelUtil = _Builder.CreateModelUtility();
            _ConnectionService = _Builder.CreateRennetorConnectionServiceCore();
            _Constants = _Builder.CreateConstants();
        }

        public void Plot(IRennetorModelService rennetorModelService, string tag)
        {
            _ModelUtil.ShowProgress(_ShowProgress);
            // Meshing runs before the space dimension is read from the same mesh.
            rennetorModelService.Model.mesh(tag).run();
            var meshDimensions = rennetorModelService.Model.mesh(tag).getSDim();
            // Only 2D and 3D meshes are plotted. For a 1D mesh, each # in the localized message is
            // replaced by "1" before it is thrown.
            if (meshDimensions < 2)
            {
                throw new LiveLinkException(_Localisation.LocalizeError("Mesh_display_of_xD_models_is_not_supported").Replace("#", meshDimensions.ToString()));
            }
            var meshPlotTag = _Constants.MeshTag;
            // Removing the previous dataset and plot group first lets repeated calls reuse the
            // same tag instead of failing on a duplicate create.
            rennetorModelService.Model.result().dataset().remove(meshPlotTag);
            rennetorModelService.Model.result().remove(meshPlotTag);
            rennetorModelService.Model.result().dataset().create(meshPlotTag, "Mesh");
            rennetorModelService.Model.result().dataset(meshPlotTag).set("mesh", tag);
            // The plot group is created with the mesh's own dimension, so a 3D mesh gets a 3D plot
            // group.
            rennetorModelService.Model.result().create(meshPlotTag, meshDimensions);
            rennetorModelService.Model.result(meshPlotTag).set("data", meshPlotTag);
            rennetorModelService.Model.result(meshPlotTag).feature().create("mesh1", "Mesh");
            rennetorModelService.Model.result(meshPlotTag).feature("mesh1").set("elemcolor", "gray");

            // The window is pinned only when the connection service reports a graphics server.
            if (_ConnectionService.IsGraphicsServer())
            {
                rennetorModelService.Model.result(meshPlotTag).set("window", "window1");
            }
            rennetorModelService.Model.result(meshPlotTag).set("windowtitle", "Mesh");
            rennetorModelService.Model.result(meshPlotTag).run();
            PlotGroupTag = meshPlotTag;
        }
    }
}

/*
 * Creates one new material from the ribbon by handing the work to a MaterialUtil that the
 * constructor builds from the service builder, the model service and the ribbon. Execute calls
 * MaterialCreate(false) and then disposes and clears that helper in the finally block, so each
 * instance is meant for a single Execute call.
 */
namespace Rennetor.LiveLink.Excel.Ribbon
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using Core.Interfaces;

  [ExcludeFromCodeCoverage]
  public class MaterialNew : ICommand
  {
    private readonly IRibbonServiceBuilder _Builder;
    private readonly ILiveLinkRibbon _Ribbon;
    private IMaterialUtil _MaterialUtil;
    private readonly IRennetorModelService _RennetorModelService;

    public MaterialNew(IRibbonServiceBuilder ribbonServiceBuilder, IRennetorModelService rennetorModelService, ILiveLinkRibbon ribbon)
    {
      if (ribbonServiceBuilder == null)
        throw new ArgumentNullException("ribbonServiceBuilder");

      if (ribbon == null)
        throw new ArgumentNullException("ribbon");

      _Builder = ribbonServiceBuilder;
      _Ribbon = ribbon;
      _RennetorModelService = rennetorModelService;
      _MaterialUtil = new MaterialUtil(_Builder, _RennetorModelService, _Ribbon);
    }

    public void Execute()
    {
      try
      {
        _MaterialUtil.MaterialCreate(false);
      }
      finally
      {
        // The helper is released even when MaterialCreate throws; clearing the field means a
        // repeated cleanup does nothing.
        if (_MaterialUtil != null)
        {
          _MaterialUtil.Dispose();
          _MaterialUtil = null;
        }
      }
    }
  }
}

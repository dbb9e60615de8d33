/*
 * Routes renderer events whose target tag ends in "post_3d" to calls on a ManagedCommandsWrapper.
 * A single static method drops every other event. It then compares the event's type against each
 * known kind, pattern-matches the event to its concrete class and forwards its fields, often
 * turned into strings or lists. Style events are split further, first by the exact runtime type of
 * their style data and then by a setting-type enum, and many recognized settings lead to no call
 * at all. Nothing is stored between calls, so each event is handled on its own. Exceptions are
 * swallowed in the fill, color-table and boolean blocks and reach the caller everywhere else.
 */
using System;
using System.Linq;
using Rennetor.ComAddIn.AddIn.DesktopHostHandling.ManagedRenderEvents;
using mgdeventapi;

namespace garlalia.ManagedRenderEvents
{
    /// <summary>
    /// Holds no fields and no instances, so the dispatcher keeps no state and repeated or
    /// out-of-order events are passed through exactly as they arrive.
    /// </summary>
    public class PlotEvents
    {
        /// <summary>
        /// The tag filter reads EventTargetTag from the event itself, not from the eventTargetTag
        /// argument, and a null tag on the event throws before anything is dispatched. Each
        /// top-level block compares RendererEventType with one constant and then type-tests the
        /// event. An event whose type constant matches but whose class is not the expected one
        /// therefore falls through without any call.
        /// </summary>
        public static void HandlePlotEvents(ManagedCommandsWrapper managedRenderDataEventsHandler,
            MgdRendererEvent mgdRendererEvent, string eventTargetTag)
        {
            //-----------------------------------------------------------------------------------
            if (!mgdRendererEvent.EventTargetTag.EndsWith("post_3d"))
                return;

            //-----------------------------------------------------------------------------------
            if (MgdRendererEventType.NewPlot.Equals(mgdRendererEvent.RendererEventType))
            {
                // PlotType goes through ToString, so the handler receives the enum member's name,
                // or its number if the value has no name.
                if (mgdRendererEvent is MgdEventCreatePlot eventNewPlot)
                    managedRenderDataEventsHandler.CreatePlot(eventNewPlot.PlotID, eventNewPlot.PlotType.ToString());
            }

            //-----------------------------------------------------------------------------------
            if (MgdRendererEventType.RemovePlot.Equals(mgdRendererEvent.RendererEventType))
            {
                // Only the plot ID is forwarded, and nothing here checks that a plot with that ID
                // was created earlier.
                if (mgdRendererEvent is MgdEventRemovePlot eventRemovePlot)
                    managedRenderDataEventsHandler.RemovePlot(eventRemovePlot.PlotID);
            }

            //-----------------------------------------------------------------------------------
            if (MgdRendererEventType.SceneAction.Equals(mgdRendererEvent.RendererEventType))
            {
                // Of the three scene actions tested, only Clear reaches the handler.
                if (mgdRendererEvent is MgdEventSceneAction eventSceneAction)
                {
                    // The scene name is fixed rather than taken from the event. For example, an
                    // event tagged "aux_post_3d" passes the filter and still clears
                    // "main_post_3d".
                    if (MgdSceneActionType.Clear.Equals(eventSceneAction.SceneAction))
                        managedRenderDataEventsHandler.ClearScene("main_post_3d");

                    // Collect and Delete are matched so that they are recognized, but their bodies
                    // make no handler call.
                    if (MgdSceneActionType.Collect.Equals(eventSceneAction.SceneAction))
                    {
                    }

                    if (MgdSceneActionType.Delete.Equals(eventSceneAction.SceneAction))
                    {
                    }
                }
            }

            //-----------------------------------------------------------------------------------
            if (MgdRendererEventType.FillPlots.Equals(mgdRendererEvent.RendererEventType))
            {
                // Full plot fill: every dataset array is forwarded in one call.
                if (mgdRendererEvent is MgdEventFillPlot eventFillPlot)
                {
                    // Anything thrown while converting the arguments or inside FillPlot is caught
                    // and discarded, so a failed fill returns normally and the caller sees no sign
                    // of it. Calling ToList on a null sequence, for example, throws
                    // ArgumentNullException, which ends here.
                    try
                    {
                        // ObjectType, PlotID and Groups are turned into strings, and each entry of
                        // DataTypes is turned into a string and collected into an array. The
                        // remaining sequences are copied into new lists by ToList before the
                        // handler sees them, while DatasetBounds is passed as it is. The argument
                        // order must follow the handler's FillPlot parameter order exactly.
                        managedRenderDataEventsHandler.FillPlot(eventFillPlot.ObjectType.ToString(),
                            eventFillPlot.PlotID.ToString(), eventFillPlot.Groups.ToString(),
                            eventFillPlot.DataTypes.Select(dataType => dataType.ToString()).ToArray(),
                            eventFillPlot.Data.ToList(), eventFillPlot.DataBounds.ToList(),
                            eventFillPlot.DatasetBounds, eventFillPlot.DatasetElementIndices.ToList(),
                            eventFillPlot.DatasetVerticesGroup.ToList(), eventFillPlot.DatasetNormalIndexMap.ToList(),
                            eventFillPlot.DatasetNormalsGroup.ToList());
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            //-----------------------------------------------------------------------------------
            if (MgdRendererEventType.FillPlotsInteractive.Equals(mgdRendererEvent.RendererEventType))
            {
                // Unlike the FillPlots block, this block has no try, so an exception from the
                // conversions or from the handler propagates out of HandlePlotEvents.
                if (mgdRendererEvent is MgdEventFillPlotInteractive eventFillPlotInteractive)
                {
                    // The interactive fill carries only element indices and vertex groups: no data
                    // values, bounds or normals.
                    managedRenderDataEventsHandler.FillPlotInteractive(eventFillPlotInteractive.ObjectType.ToString(),
                        eventFillPlotInteractive.PlotID.ToString(), eventFillPlotInteractive.Groups.ToString(),
                        eventFillPlotInteractive.DatasetElementIndices.ToList(),
                        eventFillPlotInteractive.DatasetVerticesGroup.ToList());
                }
            }

            //-----------------------------------------------------------------------------------
            if (MgdRendererEventType.SetPlotStyle.Equals(mgdRendererEvent.RendererEventType))
            {
                // Each of the following eight blocks compares StyleData's runtime type for exact
                // equality, so an instance of a subclass of these classes matches none of them and
                // is ignored. A null StyleData throws NullReferenceException at the first GetType
                // call, which sits outside any try. Only SetColorTable receives the PlotID. All
                // the other setters receive just the value.
                if (mgdRendererEvent is MgdEventPlotStyle eventPlotStyle)
                {
                    //-----------------------------------------------------------------------------------
                    if (eventPlotStyle.StyleData.GetType().Equals(typeof(MgdPlotStyleDataColorTable)))
                    {
                        // This try covers the whole color-table block, including the default
                        // case's throw, so any failure here skips SetColorTable silently.
                        try
                        {
                            // The cast matches the exact type just tested.
                            var mgdPlotStyleData = eventPlotStyle.StyleData as MgdPlotStyleDataColorTable;
                            if (mgdPlotStyleData != null)
                            {
                                // This yields the enum's underlying integral type, for example
                                // System.Int32 for an int-backed enum, not the style type value
                                // itself.
                                var underlying = Enum.GetUnderlyingType(eventPlotStyle.StyleType.GetType());

                                // The string parsed is the name of a type such as System.Int32,
                                // not the name of a style. The parse result only decides whether
                                // the switch runs at all. Every named case breaks straight out to
                                // the SetColorTable call.
                                if (Enum.TryParse(underlying.ToString(), out MgdPlotStyleType val))
                                    switch (val)
                                    {
                                        // All the named style types below share this path: they
                                        // break without any style-specific work.
                                        case MgdPlotStyleType.AllColorTables:
                                            break;
                                        case MgdPlotStyleType.ArrowElements:
                                            break;
                                        case MgdPlotStyleType.Contour:
                                            break;
                                        case MgdPlotStyleType.DbNone:
                                            break;
                                        case MgdPlotStyleType.IsoSlice:
                                            break;
                                        case MgdPlotStyleType.ParticleProperties:
                                            break;
                                        case MgdPlotStyleType.Surface:
                                            break;
                                        case MgdPlotStyleType.Volume:
                                            break;
                                        case MgdPlotStyleType.WireFrame:
                                            break;
                                        default:
                                            // The exception is caught by the catch below, so a
                                            // parsed value without a case means SetColorTable is
                                            // not called.
                                            throw new ArgumentOutOfRangeException();
                                    }

                                // The color table is applied per plot ID, with its name, its
                                // continuity flag and its color list passed through unchanged.
                                managedRenderDataEventsHandler.SetColorTable(eventPlotStyle.PlotID, mgdPlotStyleData.Name,
                                    mgdPlotStyleData.IsContinous, mgdPlotStyleData.Colors);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }

                    //-----------------------------------------------------------------------------------
                    if (eventPlotStyle.StyleData.GetType().Equals(typeof(MgdPlotStyleDataVoid)))
                    {
                        // Void settings carry no value, only a setting type.
                        var mgdPlotStyleData = eventPlotStyle.StyleData as MgdPlotStyleDataVoid;
                        if (mgdPlotStyleData != null)
                        {
                            // The setting type is turned into its name and parsed back into the
                            // nested enum. A name the nested enum does not have makes TryParse
                            // return false and the switch is skipped. An undefined numeric value
                            // turns into a digit string, which TryParse accepts, so it reaches
                            // default. The same round trip is used by every block below.
                            var val = mgdPlotStyleData.SettingType.ToString();
                            if (Enum.TryParse(val, out MgdPlotStyleDataVoid.MgdSettingType mgdSettingType))
                                switch (mgdSettingType)
                                {
                                    // ClearAutomaticScale is recognized but makes no call.
                                    case MgdPlotStyleDataVoid.MgdSettingType.ClearAutomaticScale:
                                        break;
                                    case MgdPlotStyleDataVoid.MgdSettingType.DisableAutomaticColorRange:
                                        // Both Disable settings call EnableAutomaticRange, and the
                                        // string key tells the handler which range is meant:
                                        // "color" here, "data" below.
                                        managedRenderDataEventsHandler.EnableAutomaticRange("color");
                                        break;
                                    case MgdPlotStyleDataVoid.MgdSettingType.DisableAutomaticDataRange:
                                        managedRenderDataEventsHandler.EnableAutomaticRange("data");
                                        break;
                                    default:
                                        // No try surrounds this block, so the exception leaves
                                        // HandlePlotEvents and reaches the caller.
                                        throw new ArgumentOutOfRangeException();
                                }
                        }
                    }

                    //-----------------------------------------------------------------------------------
                    if (eventPlotStyle.StyleData.GetType().Equals(typeof(MgdPlotStyleDataString)))
                    {
                        // String settings: the SettingValue string is forwarded unchanged, with no
                        // parsing or trimming.
                        var mgdPlotStyleData = eventPlotStyle.StyleData as MgdPlotStyleDataString;
                        if (mgdPlotStyleData != null)
                        {
                            var val = mgdPlotStyleData.SettingType.ToString();
                            if (Enum.TryParse(val, out MgdPlotStyleDataString.MgdSettingType mgdSettingType))
                                switch (mgdSettingType)
                                {
                                    case MgdPlotStyleDataString.MgdSettingType.ArrowBaseType:
                                        // The arrow base and scaling type go to the handler as raw
                                        // strings. Any checking of these values is left to the
                                        // handler.
                                        managedRenderDataEventsHandler.SetArrowBase(mgdPlotStyleData.SettingValue);
                                        break;
                                    case MgdPlotStyleDataString.MgdSettingType.ArrowScaleType:
                                        managedRenderDataEventsHandler.SetArrowScalingType(mgdPlotStyleData.SettingValue);
                                        break;
                                    // Wireframedisplaytype, AxesCorner and CometTailType are
                                    // recognized without a handler call.
                                    case MgdPlotStyleDataString.MgdSettingType.Wireframedisplaytype:
                                        break;
                                    case MgdPlotStyleDataString.MgdSettingType.AxesCorner:
                                        break;
                                    case MgdPlotStyleDataString.MgdSettingType.Title:
                                        // The group-style Title case further down calls the same
                                        // SetTitle. Neither call passes a plot ID.
                                        managedRenderDataEventsHandler.SetTitle(mgdPlotStyleData.SettingValue);
                                        break;
                                    case MgdPlotStyleDataString.MgdSettingType.CometTailType:
                                        break;
                                    default:
                                        throw new ArgumentOutOfRangeException();
                                }
                        }
                    }

                    //-----------------------------------------------------------------------------------
                    if (eventPlotStyle.StyleData.GetType().Equals(typeof(MgdPlotStyleDataStringArray)))
                    {
                        // Every named string-array setting breaks without a call. The only effect
                        // this block can have is the default case's exception.
                        var mgdPlotStyleData = eventPlotStyle.StyleData as MgdPlotStyleDataStringArray;
                        if (mgdPlotStyleData != null)
                        {
                            var val = mgdPlotStyleData.SettingType.ToString();
                            if (Enum.TryParse(val, out MgdPlotStyleDataStringArray.MgdSettingType mgdSettingType))
                                switch (mgdSettingType)
                                {
                                    case MgdPlotStyleDataStringArray.MgdSettingType.DataType:
                                        break;
                                    case MgdPlotStyleDataStringArray.MgdSettingType.Transparency:
                                        break;
                                    case MgdPlotStyleDataStringArray.MgdSettingType.Reflect:
                                        break;
                                    case MgdPlotStyleDataStringArray.MgdSettingType.RecolorType:
                                        break;
                                    default:
                                        throw new ArgumentOutOfRangeException();
                                }
                        }
                    }

                    //-----------------------------------------------------------------------------------
                    if (eventPlotStyle.StyleData.GetType().Equals(typeof(MgdPlotStyleDataDoubleArray)))
                    {
                        // Double-array settings forward the whole array as it is. The number and
                        // order of its entries are not checked here.
                        var mgdPlotStyleData = eventPlotStyle.StyleData as MgdPlotStyleDataDoubleArray;
                        if (mgdPlotStyleData != null)
                        {
                            var val = mgdPlotStyleData.SettingType.ToString();
                            if (Enum.TryParse(val, out MgdPlotStyleDataDoubleArray.MgdSettingType mgdSettingType))
                                switch (mgdSettingType)
                                {
                                    case MgdPlotStyleDataDoubleArray.MgdSettingType.ColorRange:
                                        managedRenderDataEventsHandler.SetColorRange(mgdPlotStyleData.SettingValue);
                                        break;
                                    case MgdPlotStyleDataDoubleArray.MgdSettingType.DataRange:
                                        managedRenderDataEventsHandler.SetDataRange(mgdPlotStyleData.SettingValue);
                                        break;
                                    case MgdPlotStyleDataDoubleArray.MgdSettingType.IsoValues:
                                        // Iso values pass through as a list of levels, while
                                        // IsoRange below is recognized and dropped.
                                        managedRenderDataEventsHandler.SetIsoLevels(mgdPlotStyleData.SettingValue);
                                        break;
                                    case MgdPlotStyleDataDoubleArray.MgdSettingType.IsoRange:
                                        break;
                                    default:
                                        throw new ArgumentOutOfRangeException();
                                }
                        }
                    }

                    //-----------------------------------------------------------------------------------
                    if (eventPlotStyle.StyleData.GetType().Equals(typeof(MgdPlotStyleDataBoolean)))
                    {
                        // As with the color table, anything thrown in this block, whether from the
                        // default case or from a handler call, is caught and discarded.
                        try
                        {
                            var mgdPlotStyleData = eventPlotStyle.StyleData as MgdPlotStyleDataBoolean;
                            if (mgdPlotStyleData != null)
                            {
                                var val = mgdPlotStyleData.SettingType.ToString();
                                if (Enum.TryParse(val, out MgdPlotStyleDataBoolean.MgdSettingType mgdSettingType))
                                    switch (mgdSettingType)
                                    {
                                        case MgdPlotStyleDataBoolean.MgdSettingType.EnableVolume:
                                            break;
                                        case MgdPlotStyleDataBoolean.MgdSettingType.SymmetricColorTable:
                                            // The boolean is forwarded as it is. For example,
                                            // false turns symmetry off through the same call.
                                            managedRenderDataEventsHandler.SymmetricColorTable(mgdPlotStyleData.SettingValue);
                                            break;
                                        case MgdPlotStyleDataBoolean.MgdSettingType.Transparent:
                                            break;
                                        case MgdPlotStyleDataBoolean.MgdSettingType.ShowWireframe:
                                            managedRenderDataEventsHandler.ShowMeshWireFrame(mgdPlotStyleData.SettingValue);
                                            break;
                                        case MgdPlotStyleDataBoolean.MgdSettingType.EnableFaces:
                                            managedRenderDataEventsHandler.ShowMeshFaces(mgdPlotStyleData.SettingValue);
                                            break;
                                        case MgdPlotStyleDataBoolean.MgdSettingType.HideAllAxesDecorations:
                                            // The flag reaches ShowLegend unchanged: a
                                            // HideAllAxesDecorations value of true results in
                                            // ShowLegend(true).
                                            managedRenderDataEventsHandler.ShowLegend(mgdPlotStyleData.SettingValue);
                                            break;
                                        case MgdPlotStyleDataBoolean.MgdSettingType.RAxisLog:
                                            break;
                                        case MgdPlotStyleDataBoolean.MgdSettingType.AutomaticArrowLengthNormalization:
                                            break;
                                        case MgdPlotStyleDataBoolean.MgdSettingType.AutomaticScaleFactor:
                                            break;
                                        case MgdPlotStyleDataBoolean.MgdSettingType.ColorTableTrans:
                                            // ColorTableTrans is forwarded to ReverseColorTable
                                            // with its boolean value unchanged.
                                            managedRenderDataEventsHandler.ReverseColorTable(mgdPlotStyleData.SettingValue);
                                            break;
                                        case MgdPlotStyleDataBoolean.MgdSettingType.ArrowCrossSectionVisible:
                                            break;
                                        default:
                                            throw new ArgumentOutOfRangeException();
                                    }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }

                    //-----------------------------------------------------------------------------------
                    if (eventPlotStyle.StyleData.GetType().Equals(typeof(MgdPlotStyleDataInteger)))
                    {
                        // Integer settings forward their integer value, and the type of the value
                        // depends on the wrapper's method signatures.
                        var mgdPlotStyleData = eventPlotStyle.StyleData as MgdPlotStyleDataInteger;
                        if (mgdPlotStyleData != null)
                        {
                            var val = mgdPlotStyleData.SettingType.ToString();
                            if (Enum.TryParse(val, out MgdPlotStyleDataInteger.MgdSettingType mgdSettingType))
                                switch (mgdSettingType)
                                {
                                    // Color and GridX both call SetSolidColor with their own
                                    // value, while Color1 calls SetWireFrameColor.
                                    case MgdPlotStyleDataInteger.MgdSettingType.Color:
                                        managedRenderDataEventsHandler.SetSolidColor(mgdPlotStyleData.SettingValue);
                                        break;
                                    case MgdPlotStyleDataInteger.MgdSettingType.DataSubset:
                                        break;
                                    case MgdPlotStyleDataInteger.MgdSettingType.DataPart:
                                        break;
                                    case MgdPlotStyleDataInteger.MgdSettingType.Resolution:
                                        break;
                                    case MgdPlotStyleDataInteger.MgdSettingType.Density:
                                        break;
                                    case MgdPlotStyleDataInteger.MgdSettingType.Phase:
                                        break;
                                    case MgdPlotStyleDataInteger.MgdSettingType.GridX:
                                        // Because both cases feed SetSolidColor, whichever of
                                        // Color and GridX arrives last decides the value the
                                        // handler last received.
                                        managedRenderDataEventsHandler.SetSolidColor(mgdPlotStyleData.SettingValue);
                                        break;
                                    case MgdPlotStyleDataInteger.MgdSettingType.ReferenceVectorPosType:
                                        break;
                                    case MgdPlotStyleDataInteger.MgdSettingType.TextPosType:
                                        break;
                                    case MgdPlotStyleDataInteger.MgdSettingType.AOSR:
                                        break;
                                    case MgdPlotStyleDataInteger.MgdSettingType.Color1:
                                        managedRenderDataEventsHandler.SetWireFrameColor(mgdPlotStyleData.SettingValue);
                                        break;
                                    default:
                                        throw new ArgumentOutOfRangeException();
                                }
                        }
                    }

                    //-----------------------------------------------------------------------------------
                    if (eventPlotStyle.StyleData.GetType().Equals(typeof(MgdPlotStyleDataDouble)))
                    {
                        // Double settings: several different setting types call the same handler
                        // method.
                        var mgdPlotStyleData = eventPlotStyle.StyleData as MgdPlotStyleDataDouble;
                        if (mgdPlotStyleData != null)
                        {
                            var val = mgdPlotStyleData.SettingType.ToString();
                            if (Enum.TryParse(val, out MgdPlotStyleDataDouble.MgdSettingType mgdSettingType))
                                switch (mgdSettingType)
                                {
                                    case MgdPlotStyleDataDouble.MgdSettingType.CrossSectionRatio:
                                        break;
                                    case MgdPlotStyleDataDouble.MgdSettingType.ArrowLengthNormalizationBase:
                                        break;
                                    case MgdPlotStyleDataDouble.MgdSettingType.ArrowLengthRange:
                                        // ArrowLengthRange is forwarded to SetArrowLogRange as a
                                        // single number.
                                        managedRenderDataEventsHandler.SetArrowLogRange(mgdPlotStyleData.SettingValue);
                                        break;
                                    case MgdPlotStyleDataDouble.MgdSettingType.ScaleFactor:
                                        // ScaleFactor, RelativeArrowScale and the minimum and
                                        // maximum relative arrow lengths all pass their value to
                                        // SetAutomaticScale. The handler receives only the number,
                                        // so it cannot tell which of the four settings sent it.
                                        managedRenderDataEventsHandler.SetAutomaticScale(mgdPlotStyleData.SettingValue);
                                        break;
                                    case MgdPlotStyleDataDouble.MgdSettingType.CometTailScale:
                                        // CometTailScale is the only setting routed to
                                        // SetCometTailScale.
                                        managedRenderDataEventsHandler.SetCometTailScale(mgdPlotStyleData.SettingValue);
                                        break;
                                    case MgdPlotStyleDataDouble.MgdSettingType.ConstantArrowLength:
                                        break;
                                    case MgdPlotStyleDataDouble.MgdSettingType.RelativeTransparency:
                                        break;
                                    case MgdPlotStyleDataDouble.MgdSettingType.RelativeArrowScale:
                                        managedRenderDataEventsHandler.SetAutomaticScale(mgdPlotStyleData.SettingValue);
                                        break;
                                    case MgdPlotStyleDataDouble.MgdSettingType.MinimumRelativeArrowLength:
                                        managedRenderDataEventsHandler.SetAutomaticScale(mgdPlotStyleData.SettingValue);
                                        break;
                                    case MgdPlotStyleDataDouble.MgdSettingType.MaximumRelativeArrowLength:
                                        managedRenderDataEventsHandler.SetAutomaticScale(mgdPlotStyleData.SettingValue);
                                        break;
                                    default:
                                        // Outside any try, so an unnamed double setting type stops
                                        // here with an exception for the caller.
                                        throw new ArgumentOutOfRangeException();
                                }
                        }
                    }
                }
            }

            //-----------------------------------------------------------------------------------
            if (MgdRendererEventType.SetPlotGroupStyle.Equals(mgdRendererEvent.RendererEventType))
            {
                // Group styles use the same exact-type dispatch and enum round trip as plot
                // styles, but none of these four blocks has a try. Every default case propagates,
                // and a null StyleData throws at the first GetType.
                if (mgdRendererEvent is MgdEventPlotGroupStyle eventPlotGroupStyle)
                {
                    //-----------------------------------------------------------------------------------
                    if (eventPlotGroupStyle.StyleData.GetType().Equals(typeof(MgdPlotGroupStyleDataString)))
                    {
                        // Of the group string settings, only Title makes a call. The marker and
                        // line settings break without effect.
                        var mgdPlotStyleData = eventPlotGroupStyle.StyleData as MgdPlotGroupStyleDataString;
                        if (mgdPlotStyleData != null)
                        {
                            var val = mgdPlotStyleData.SettingType.ToString();
                            if (Enum.TryParse(val, out MgdPlotGroupStyleDataString.MgdSettingType mgdSettingType))
                                switch (mgdSettingType)
                                {
                                    case MgdPlotGroupStyleDataString.MgdSettingType.Markertype:
                                        break;
                                    case MgdPlotGroupStyleDataString.MgdSettingType.Markersize:
                                        break;
                                    case MgdPlotGroupStyleDataString.MgdSettingType.Marklimit:
                                        break;
                                    case MgdPlotGroupStyleDataString.MgdSettingType.LineType:
                                        break;
                                    case MgdPlotGroupStyleDataString.MgdSettingType.LineWidth:
                                        break;
                                    case MgdPlotGroupStyleDataString.MgdSettingType.Title:
                                        managedRenderDataEventsHandler.SetTitle(mgdPlotStyleData.SettingValue);
                                        break;
                                    default:
                                        throw new ArgumentOutOfRangeException();
                                }
                        }
                    }

                    //-----------------------------------------------------------------------------------
                    if (eventPlotGroupStyle.StyleData.GetType().Equals(typeof(MgdPlotGroupStyleDataVoid)))
                    {
                        // InteractiveClear calls a handler method with no arguments, while
                        // InteractiveReset is recognized without a call.
                        var mgdPlotStyleData = eventPlotGroupStyle.StyleData as MgdPlotGroupStyleDataVoid;
                        if (mgdPlotStyleData != null)
                        {
                            var val = mgdPlotStyleData.SettingType.ToString();
                            if (Enum.TryParse(val, out MgdPlotGroupStyleDataVoid.MgdSettingType mgdSettingType))
                                switch (mgdSettingType)
                                {
                                    case MgdPlotGroupStyleDataVoid.MgdSettingType.InteractiveReset:
                                        break;
                                    case MgdPlotGroupStyleDataVoid.MgdSettingType.InteractiveClear:
                                        managedRenderDataEventsHandler.InteractiveClear();
                                        break;
                                    default:
                                        throw new ArgumentOutOfRangeException();
                                }
                        }
                    }

                    //-----------------------------------------------------------------------------------
                    if (eventPlotGroupStyle.StyleData.GetType().Equals(typeof(MgdPlotGroupStyleDataDoubleMatrix)))
                    {
                        // The matrix value is passed through unchanged to the point and line-point
                        // calls. Dataset is matched but ignored.
                        var mgdPlotStyleData = eventPlotGroupStyle.StyleData as MgdPlotGroupStyleDataDoubleMatrix;
                        if (mgdPlotStyleData != null)
                        {
                            var val = mgdPlotStyleData.SettingType.ToString();
                            if (Enum.TryParse(val, out MgdPlotGroupStyleDataDoubleMatrix.MgdSettingType mgdSettingType))
                                switch (mgdSettingType)
                                {
                                    case MgdPlotGroupStyleDataDoubleMatrix.MgdSettingType.InteractiveLinePoints:
                                        managedRenderDataEventsHandler.InteractiveLinePoints(mgdPlotStyleData.SettingValue);
                                        break;
                                    case MgdPlotGroupStyleDataDoubleMatrix.MgdSettingType.InteractivePoints:
                                        managedRenderDataEventsHandler.InteractivePoints(mgdPlotStyleData.SettingValue);
                                        break;
                                    case MgdPlotGroupStyleDataDoubleMatrix.MgdSettingType.Dataset:
                                        break;
                                    default:
                                        throw new ArgumentOutOfRangeException();
                                }
                        }
                    }

                    //-----------------------------------------------------------------------------------
                    if (eventPlotGroupStyle.StyleData.GetType().Equals(typeof(MgdPlotGroupStyleDataDouble)))
                    {
                        // The solid fraction goes through as one double.
                        var mgdPlotStyleData = eventPlotGroupStyle.StyleData as MgdPlotGroupStyleDataDouble;
                        if (mgdPlotStyleData != null)
                        {
                            var val = mgdPlotStyleData.SettingType.ToString();
                            if (Enum.TryParse(val, out MgdPlotGroupStyleDataDouble.MgdSettingType mgdSettingType))
                                switch (mgdSettingType)
                                {
                                    case MgdPlotGroupStyleDataDouble.MgdSettingType.InteractiveLineSolidFrac:
                                        managedRenderDataEventsHandler.InteractiveLineSolidFraction(mgdPlotStyleData.SettingValue);
                                        break;
                                    // InteractiveElementFilter is accepted and ignored.
                                    case MgdPlotGroupStyleDataDouble.MgdSettingType.InteractiveElementFilter:
                                        break;
                                    default:
                                        // With no surrounding try, this exception is the last way
                                        // a group-style event can fail back to the caller.
                                        throw new ArgumentOutOfRangeException();
                                }
                        }
                    }
                }
            }
        }
    }
}

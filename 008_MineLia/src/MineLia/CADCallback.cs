using Cadcontext;
using RallaVik;
using MineLia;
using mgdeventapi;
using System;
using System.Windows;
using System.Windows.Controls;


namespace MineLia
{
    /// <summary>
    /// All methods are empty virtuals, so a subclass overrides only the events it needs and the
    /// rest are ignored. The event listener passes render modes 0, 1 or 2, and passes -1 to
    /// ChangeSelectionFilter for an unrecognised pick target. It clears markings by calling
    /// HighlightSelected with ids {-1} and clearAll true.
    /// </summary>
    public abstract class CadCallback
    {
        public CadCallback() { }

        /// <summary>
        /// When this is set, CadContext3D skips its own Repaint calls. The event listener forwards
        /// every event here and calls Repaint("") once after scene data changed and the canvas
        /// renders.
        /// </summary>
        public virtual Action<object> AdditionalRenderHandler { get; set; }

        /// <summary>
        /// Set the render mode
        /// </summary>
        /// <param name="desktop">desktop tag</param>
        /// <param name="renderMode">the new render mode</param>
        public virtual void SetRenderMode(string desktop, int renderMode)
        {
        }

        /// <summary>
        /// Change the selection type
        /// </summary>
        /// <param name="desktop">desktop tag</param>
        /// <param name="selectionDimension">-2 for automatic selection, 0 for points, 1 for edges, 2 for boundaries and 3 for domains</param>
        public virtual void ChangeSelectionFilter(string desktop, int selectionDimension)
        {
        }

        /// <summary>
        /// Mark selected object
        /// </summary>
        /// <param name="desktopTag">desktop tag</param>
        /// <param name="type">the marking type. MarkingTypePick(0), MarkingTypeHighlight(1), MarkingTypeSelect(2).</param>
        /// <param name="partIds">an array with the ids of the parts that was marked.</param>
        /// <param name="flag">true if the parts with the corresponding ids in partId has been marked, false if they are unmarked.</param>
        /// <param name="changedDomain">if type is MarkingTypeSelect, changedDomain set that which geometric dimension the specified parts in partId correspond to, that is, changedDomain is the target dimension. Passing -1 to changedDomain as well as passing a true clearAll parameter will automatically make all entities with a certain marking clearAll. Hence, if the intention is to clear all of one type, changedDomain is optional, i.e., not needed.</param>
        /// <param name="clearAll">specifies whether all parts of the current type before updating the parts of the type specified in partId.</param>
        public virtual void HighlightSelected(string desktopTag, int type, int[] partIds, bool flag, int changedDomain, bool clearAll = false)
        {
        }

        /// <summary>
        /// Change the current mouse listener
        /// </summary>
        /// <param name="desktop">desktop tag</param>
        /// <param name="mouseListenerType">String decribing the mode. Current supproted types icnlude normal (Normal mode), rotate (Rotation), pan (panning), zoom (zooming in/out), dolly (dollying), zoombox (zoom box) and disable (switch of GUI interation).</param>
        public virtual void ChangeMouseListener(string desktop, string mouseListenerType)
        {
        }

        /// <summary>
        /// Set whether geometric entity symbols should be shown or not
        /// </summary>
        /// <param name="desktop">desktop tag</param>
        /// <param name="renderSymbols">true if symbols should be rendered</param>
        public virtual void SetSymbolsRenderMode(string desktop, bool renderSymbols)
        {
        }

        /// <summary>
        /// Repaint canvas
        /// </summary>
        /// <param name="Desktop">desktop tag</param>
        public virtual void Repaint(string desktop)
        {
        }

        /// <summary>
        /// Tell the canvas that the blocking state of the main window changed
        /// </summary>
        /// <param name="blocked">the new blocking state</param>
        public virtual void MainWindowBlockingStateChanged(bool blocked)
        {
        }
    }
}

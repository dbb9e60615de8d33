using System;
using System.Windows;

using RallaVik;
using System.Windows.Interop;
using cscadcontext3d;
using MineLia;
using MineLia.Controls;

namespace Cadcontext
{
	/// <summary>
	/// This class represents a CAD rendering context that has a corresponding 
	/// native graphics context connected to a canvas. 
	/// It registers itself with the CAD service provider and forwards 
	/// renderer events to the given callback functions.
	/// </summary>
	public class CadContext3D: ICanvasContext3DListener, IDisposable
	{
		/// <summary>
		/// Initiate the context
		/// </summary>
		/// <param name="errorLogString">string for log messages, ignored if empty</param>
		/// <returns>Result of the native library initialization</returns>
		public static bool initContext(string errorLogString)
		{
			// A null string throws on Length. An empty string leaves the native error log target
			// unchanged.
			if (errorLogString.Length > 0)
			{
				ManagedCadContext.setErrorLogTarget(errorLogString);
			}
			return ManagedCadContext.init();
		}

		//--- flag indicating whether we already released resources held by this class
		private bool disposed = false;

		/// <summary>
		/// The canvasTag is the communication tag between all components involved 
		/// in this application.
		/// </summary>
		string m_contextTag;

	    string m_desktopTag;

        CadCallback m_callbackFunctions;
		CadRenderEventListener m_renderEventListener;

		/// <summary>
		/// The native context object that stores all state of the 3D-view scene.
		/// </summary>
		ManagedCadContext m_context;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="desktopTag_">desktop tag</param>
		/// <param name="canvasTag_">name of canvas that should be attached to this context</param>
		/// <param name="handler_">receiver for callback functions</param>
        public CadContext3D(string desktopTag_, string canvasTag_, CadCallback handler_)
		{
			try {
                m_desktopTag = desktopTag_;
                m_context = new ManagedCadContext(desktopTag_, canvasTag_, 72);
				m_contextTag = canvasTag_;
                // The callback is assigned after registration, and repaint checks it for null, so
                // a notification arriving in between causes no repaint.
                CadServiceProvider.GetInstance().RegisterContext3D(canvasTag_, this);
                m_callbackFunctions = handler_;
				m_renderEventListener = new CadRenderEventListener(desktopTag_, canvasTag_ ,handler_);
            } catch (cscontext3d.ManagedException e) {
                m_context = null;
                // Only ManagedException is converted, keeping its message but not its type. Other
                // exceptions propagate unchanged.
                throw new Exception(e.Message);
            }
        }

		#region IDisposable Members

		/// <summary>
		/// This is the main disposal method. It deregisters this context, stops the 
		/// render event handling and releases the native context.
		/// </summary>
        public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion

		~CadContext3D()
		{
			// Cleanup runs only when disposing, so deregistration and native release depend on
			// Dispose being called. The finalizer only marks the object disposed.
			Dispose(false);
		}

		#region IDisposable Members

		protected virtual void Dispose(bool disposing)
		{
			// Check to see if Dispose has already been called.
			if (!this.disposed) 
			{
				if (disposing && m_context != null) 
				{
					// Deregister first so that no new messages reach this object, then stop the
					// event thread, then release the native context. m_context is nulled, so a
					// second Dispose does nothing.
					CadServiceProvider.GetInstance().DeregisterContext3D(m_contextTag);
					m_renderEventListener.Dispose();
					m_context.Dispose();

					m_context = null;

					// Repaint after the native context is gone, so the host redraws without it.
					repaint();
				}
			}
			disposed = true;
		}


		#endregion

		#region IContext3DMessageListener Members

		/// <summary>
		/// Handle incoming messages from the CAD renderer
		/// </summary>
		/// <param name="context3DMessage">Context 3D message</param>
		public void HandleContext3DMessage(IContext3DMessage context3DMessage)
		{
			// Only graphics notifications trigger a repaint; other message types are ignored.
			if (context3DMessage.GetMessageType() == MessageTypeContext3D.GraphicsNotification) 
			{
				repaint();
			}
		}

		#endregion

		/// <summary>
		/// Used to repaint the UI
		/// </summary>
		private void repaint()
		{
			// The host Repaint is skipped whenever AdditionalRenderHandler is set; in that case
			// the event listener drives repainting.
			if (this.m_callbackFunctions != null  && this.m_callbackFunctions.AdditionalRenderHandler == null) 
			{
				this.m_callbackFunctions.Repaint(m_desktopTag);
			}
		}
	}
}

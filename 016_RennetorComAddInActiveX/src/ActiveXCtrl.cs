/*
 * A Windows Forms user control exposed to COM under a fixed GUID and ProgID, holding layout flags
 * that callers read and set through properties. The constructor applies font-based autoscaling
 * with zero margin, and Dispose marks the control disposed before releasing components and the
 * base control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Rennetor.ComAddIn.ActiveX
{
  /// <summary>
  /// ComVisible plus the fixed Guid give COM clients a stable class identity for registration.
  /// </summary>
  [ComVisible(true)]
  [Guid("CAD0FDE6-8E7D-4952-88D7-86509C8FC7E4")]
  public class ActiveXCtrl : UserControl
  {
    public const string ProgID = "Rennetor.ComAddIn.ActiveX.ActiveXCtrl";

    private int fontSize;
    private IContainer components = null;
    private bool disposed = false;
    private bool resizeActivexOnEvent = true;
    /// <summary>
    /// Stored as a Point, so X and Y carry width and height, starting at 0,0.
    /// </summary>
    private Point lastRepaintedSize = new Point();
    private bool delayRepaint = true;

    public ActiveXCtrl()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();
    }

    public int FontSize
    {
      get
      {
        return fontSize;
      }
    }
    
    public Point LastRepaintedSize
    {
      get
      {
        return lastRepaintedSize;
      }
    }

    public bool ResizeActivexOnEvent
    {
      get
      {
        return resizeActivexOnEvent;
      }
      set 
      { 
        resizeActivexOnEvent = value;
      }
    }

    public bool DelayRepaint
    {
      get
      {
        return delayRepaint;
      }
      set
      {
        delayRepaint = value;
      }
    }

    /// <summary>
    /// The disposed flag is set first, even when disposing is false; components is disposed only
    /// when disposing is true and it is not null.
    /// </summary>
    protected override void Dispose(bool disposing )
    {
      disposed = true;
      if(disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.SuspendLayout();

      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
      this.Margin = new System.Windows.Forms.Padding(0);
      this.Name = "ActiveXCtrl";
      this.ResumeLayout(false);
    }
    #endregion
  }
}

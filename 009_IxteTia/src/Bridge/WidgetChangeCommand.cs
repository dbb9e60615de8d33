/*
 * Reports a change to a widget in a view as tag, view, widget type and value parameters, with
 * optional string-array attachments sent in blocks. When a constructor gets a control, it looks up
 * the control's parent window and keeps it if it is a dialog window, and the command is no longer
 * sendable once that dialog has closed. Attachments are serialized into memory streams keyed by
 * tag, and each stream's length is sent as a parameter.
 */
using System.Windows;
using Rennetor.CommunicationUtil;
using Rennetor.Command;
using System;
using System.Collections.Generic;
using System.IO;
using IxteTia;

namespace IxteTia.Bridge
{
	public class WidgetChangeCommand : MainWindowCommand
	{
		/// <summary>
		/// The chosen member is sent as its name in the Type parameter.
		/// </summary>
		public enum ChangeWidgetType
		{
			BROWSER, CHECKBORDERPANEL, CHECKBOX, CHECKBOX_SELECTOR, CODEAREA, COLOR, COMBOBOX, LISTBOX, PUSHBUTTON, RADIO, SECTION, SLIDER, TABBEDPANE, TABLE, TEXTAREA, TEXTFIELD, TOGGLEBUTTON, TREE
		}

		/// <summary>
		/// Set only when the control's parent window is a DialogViewWindow; if it stays null, only
		/// the base check decides sendability.
		/// </summary>
		private DialogViewWindow parent;

		/// <summary>
		/// The empty array is non-null, so a Value parameter is still sent, with no items.
		/// </summary>
		public WidgetChangeCommand(MainWindow mainWindow, string tag, string viewTag, ChangeWidgetType type) : this(mainWindow, null, tag, viewTag, type, CommandType.WIDGETCHANGE, new string[] { })
		{
		}

		public WidgetChangeCommand(MainWindow mainWindow, string tag, string viewTag, ChangeWidgetType type, string value) : this(mainWindow, null, tag, viewTag, type, CommandType.WIDGETCHANGE, new string[] { value })
		{
		}

		public WidgetChangeCommand(MainWindow mainWindow, FrameworkElement control, string tag, string viewTag, ChangeWidgetType type, string value) : this(mainWindow, control, tag, viewTag, type, CommandType.WIDGETCHANGE, new string[] { value })
		{
		}

		/// <summary>
		/// This overload takes no control, so no parent dialog is ever recorded for it.
		/// </summary>
		public WidgetChangeCommand(MainWindow mainWindow, string tag, string viewTag, ChangeWidgetType type, int[] value) : base(mainWindow, CommandType.WIDGETCHANGE)
		{
			AddParameter("Tag", tag);
			AddParameter("View", viewTag);
			AddParameter("Type", type.ToString());
			AddParameter("Value", value);
		}
		
		public WidgetChangeCommand(MainWindow mainWindow, FrameworkElement control, string tag, string viewTag, ChangeWidgetType type, CommandType commandType, string[] value) : base(mainWindow, commandType)
		{
			AddParameter("Tag", tag);
			AddParameter("View", viewTag);
			AddParameter("Type", type.ToString());
			// A null value array leaves out the Value parameter.
			if (value != null)
			{
				AddParameter("Value", value);
			}

			if(control != null)
			{
				var windowParent = IxteTia.Controls.WidgetUtil.GetParentWindow(control);
				if(windowParent as DialogViewWindow != null)
				{
					parent = windowParent as DialogViewWindow;
				}
			}

		}

		/// <summary>
		/// Created on the first attachment; one stream per tag.
		/// </summary>
		private Dictionary<String, MemoryStream> binaries;

		public void AddAttachment(String tag, String[] value)
		{
			AddAttachment(tag); // Let base know we're sending
			if (binaries == null)
			{
				binaries = new Dictionary<string, MemoryStream>();
			}
			// Each stream is a byte 1 followed by the serialized array, rewound so reading starts
			// at the front; Dictionary.Add throws if a tag is attached twice.
			MemoryStream stream = new MemoryStream();
			stream.WriteByte(1);
			DataTypeSerializer.writeStringArray(stream, value);
			stream.Position = 0;
			binaries.Add(tag, stream);
			// The size is the full stream length, including the leading byte, sent as a double.
			AddParameter(tag + "Size", (Double)stream.Length);
		}

		/// <summary>
		/// Returns up to blockSize bytes from the current position. A 10-byte stream with blockSize
		/// 4 yields 4, 4 and 2 bytes, then an empty block that also rewinds the stream for a later
		/// read; an unknown tag throws KeyNotFoundException.
		/// </summary>
		public override byte[] GetAttachmentBlock(String tag, int blockSize)
		{
			MemoryStream stream = binaries[tag];
			Int64 remaining = stream.Length - stream.Position;
			int realBlockSize = remaining > blockSize ? blockSize : (int)remaining;
			byte[] buffer = new byte[realBlockSize];
			stream.Read(buffer, 0, realBlockSize);
			if (realBlockSize == 0)
			{
				stream.Position = 0;
			}
			return buffer;
		}

		public override bool IgnoreAfterDispose()
		{
			return true;
		}

		public override bool CommandIsSendable(bool disposeCommandSent, DateTime lastErrorTime)
		{
			// Adds one rule to the base conditions: a command whose dialog has closed is not sent.
			if(!base.CommandIsSendable(disposeCommandSent, lastErrorTime) || (parent != null && parent.IsClosed))
			{
				return false;
			}

			return true;
		}
	}
}

/*
 * Reports a row selection or a column-header click on a display table as a table widget change,
 * with the affected rows and one value.
 */
using Rennetor.Command;
using System;
using System.Collections.Generic;

namespace IxteTia.Bridge
{
	class WidgetDisplayTableChangeCommand : WidgetChangeCommand
	{
		public enum ChangeType
		{
			SELECT, CLICKED_COLUMN_HEADER
		}
		public bool isBlocking;
		public WidgetDisplayTableChangeCommand(MainWindow mainWindow, string tag, string viewTag, ChangeType changeType, List<int> rows, String value, bool isBlocking) : base(mainWindow, null, tag, viewTag, WidgetChangeCommand.ChangeWidgetType.TABLE, CommandType.DISPLAYTABLEWIDGETCHANGE, new string[] { value })
		{
			this.isBlocking = isBlocking;
			AddParameter("ChangeType", changeType.ToString());
			// Rows must be non-null, since ToArray is called on it.
			AddParameter("Rows", rows.ToArray());
		}

		public override BridgeCommand.Channel GetLogicalCommunicationChannel()
		{
			// Non-blocking changes go over the Utility channel, and blocking ones over the Server
			// channel.
			if (!isBlocking)
			{
				return Channel.Utility;
			}

			return Channel.Server;
		}
	}
}

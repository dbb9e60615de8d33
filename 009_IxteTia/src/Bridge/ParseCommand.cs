/*
 * Asks the server to parse text into the chosen numeric type. A single string, an array and a 2D
 * array go under the different names Data, DataArray and Data2DArray.
 */
using Rennetor.Command;

namespace IxteTia.Bridge
{
	public class ParseCommand : BridgeCommand
	{
		/// <summary>
		/// The chosen member is sent as its name through ToString.
		/// </summary>
		public enum ReturnType
		{
			COMPLEX,
			COMPLEXMATRIX,
			DOUBLE,
			DOUBLEMATRIX,
			INT
		}

		public ParseCommand(ReturnType type, string data, string property) : base(CommandType.PARSE)
		{
			AddParameter("ReturnType", type.ToString());
			AddParameter("Data", data);
			// Property is optional and is left out when null.
			if(property != null)
			{
				AddParameter("Property", property);
			}
		}
		
		public ParseCommand(ReturnType type, string[] data, string property) : base(CommandType.PARSE)
		{
			AddParameter("ReturnType", type.ToString());
			AddParameter("DataArray", data);
			if (property != null)
			{
				AddParameter("Property", property);
			}
		}

		public ParseCommand(ReturnType type, string[][] data, string property) : base(CommandType.PARSE)
		{
			AddParameter("ReturnType", type.ToString());
			AddParameter("Data2DArray", data);
			if (property != null)
			{
				AddParameter("Property", property);
			}
		}
	}
}

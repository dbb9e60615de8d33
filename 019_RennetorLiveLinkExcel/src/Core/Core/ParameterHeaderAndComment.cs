/*
 * Carries a parameter table's localized header row and its comment text, both set once through the
 * constructor.
 */
namespace Rennetor.LiveLink.Excel.Core.Core
{
	public class ParameterHeaderAndComment
	{
		public string Comment
		{
			get;
			private set;
		}

		public string[] Header
		{
			get;
			private set;
		}

		public ParameterHeaderAndComment(string[] header, string comment)
		{
			this.Header = header;
			this.Comment = comment;
		}
	}
}

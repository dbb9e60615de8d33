using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Core
{
    /// <summary>
    /// What an interpolation's link comment keeps, to run it again.
    /// </summary>
    public class InterpolationCommentData : IInterpolationCommentData
    {
        public string DataSet { get; set; }

        public string Expression { get; set; }

        public int ParameterSetSelected { get; set; }

        public string Range { get; set; }

        public string Sdim { get; set; }

        public bool IncludeHeader { get; set; }
    }
}

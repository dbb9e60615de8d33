using System;
using Rennetor.LiveLink.Excel.Core;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Tests.ModelApi;
using VelteLix;

namespace Tests.Excel
{
    /// <summary>
    /// A workbook of the Excel stand-in and a model that the add-in created on the server
    /// stand-in, with the model API connected behind the Excel check.
    /// </summary>
    sealed class LinkedModel : IDisposable
    {
        public readonly ApiConnection Connection = new ApiConnection();
        public readonly ExcelHost Host = new ExcelHost();
        public readonly IRennetorModelService Service;

        public LinkedModel()
        {
            Service = Host.CreateModelUtility().Create("model1");
        }

        public Model Model
        {
            get { return Service.Model; }
        }

        /// <summary>
        /// Writes rows of cells from the given cell on.
        /// </summary>
        public void Fill(string start, params object[][] rows)
        {
            var first = Host.Cell(start);
            for (var i = 0; i < rows.Length; i++)
            {
                for (var j = 0; j < rows[i].Length; j++)
                {
                    first.Offset[i, j].Value2 = rows[i][j];
                }
            }
        }

        public void Dispose()
        {
            Connection.Dispose();
            Host.Dispose();
        }
    }
}

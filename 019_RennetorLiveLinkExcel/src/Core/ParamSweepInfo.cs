/*
 * Finds which parameter sweep produced a results dataset and turns each of its solutions into a
 * readable parameter list. GetSweepInfo fills Dataset, Sol and ParamStrings together, so those
 * properties only mean something after it has run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using VelteLix;

namespace Rennetor.LiveLink.Excel.Core
{
	public class ParamSweepInfo : IParamSweepInfo
	{
		private readonly IRennetorModelService _RennetorModelService;

		public string Dataset
		{
			get;
			set;
		}

		public string[] ParamStrings
		{
			get;
			set;
		}

		public string[] Sol
		{
			get;
			set;
		}

		public ParamSweepInfo(IRennetorModelService rennetorModelService)
		{
			if (rennetorModelService == null)
			{
				throw new ArgumentNullException("rennetorModelService");
			}
			this._RennetorModelService = rennetorModelService;
			this.Dataset = string.Empty;
		}

		public void GetSweepInfo(string dataset)
		{
			this.Dataset = dataset;
			// The dataset's "solution" property names the solution it shows; each parametric
			// sweep's "psol" is later compared against it.
			string solutionTag = ((PropFeature)this._RennetorModelService.Model.result().dataset(dataset)).getString("solution");
			string solutionType = this._RennetorModelService.Model.sol(solutionTag).getType();
			Debug.WriteLine(string.Format("type: {0}", solutionType));
			string[] featureTags = null;
			string[] batchTags = this._RennetorModelService.Model.batch().tags();
			this.Sol = null;
			for (int i = 0; i < batchTags.Length; i++)
			{
				string batchTag = batchTags[i];
				// The doubled negation keeps only batches whose type is exactly "Parametric".
				if (!(((PropFeature)this._RennetorModelService.Model.batch(batchTag)).getType() != "Parametric"))
				{
					featureTags = ((ModelEntityList<PropFeature>)this._RennetorModelService.Model.batch(batchTag).feature()).tags();
					if (featureTags.Length != 0 && ((PropFeature)this._RennetorModelService.Model.batch(batchTag).feature(featureTags[0])).hasProperty("psol"))
					{
						string psol = ((PropFeature)this._RennetorModelService.Model.batch(batchTag).feature(featureTags[0])).getString("psol");
						// The loop does not stop on a match, so if several sweeps point at this
						// solution, the last one in tag order sets Sol.
						if (psol == solutionTag)
						{
							this.Sol = ((PropFeature)this._RennetorModelService.Model.batch(batchTag).feature(featureTags[0])).getStringArray("sol");
						}
					}
				}
			}
			this.ParamStrings = null;
			if (this.Sol != null)
			{
				List<string> paramStrings = new List<string>();
				string[] sol = this.Sol;
				for (int j = 0; j < sol.Length; j++)
				{
					string solTag = sol[j];
					SolverSequence solverSequence = this._RennetorModelService.Model.sol(solTag);
					string[] paramNames = solverSequence.getParamNames();
					double[] paramVals = solverSequence.getParamVals();
					StringBuilder stringBuilder = new StringBuilder();
					for (int k = 0; k < paramNames.Length; k++)
					{
						// Each name is paired with the value at the same index. For example, names
						// a and b with values 1 and 2.5 give "a = 1 b = 2.5 " before trimming;
						// numbers use the current culture's format.
						stringBuilder.Append(string.Format("{0} = {1} ", paramNames[k], paramVals[k]));
					}
					paramStrings.Add(stringBuilder.ToString().Trim());
				}
				this.ParamStrings = paramStrings.ToArray();
				return;
			}
			// With no matching sweep, the dataset's own solution becomes the single entry of Sol,
			// and ParamStrings stays null.
			this.Sol = new string[] { solutionTag };
		}
	}
}

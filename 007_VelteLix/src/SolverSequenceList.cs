/*
 * Declares an enumerable list of solver sequences, each created from a tag with an optional study
 * tag and variables tag. run is available on the whole list.
 */
using RallaVik;
using System;
using System.Collections.Generic;
using VelteLix;
using VelteLix.Util;

namespace VelteLix
{
	public interface SolverSequenceList : ModelEntityList<SolverSequence>, ModelEntity, PrimitiveModelEntity, IEnumerable<SolverSequence>, System.Collections.IEnumerable
	{

		SolverSequence create(String tag);

		SolverSequence create(String tag, String studyTag);

		SolverSequence create(String tag, String studyTag, String variablesTag);

		void run();
	}
}

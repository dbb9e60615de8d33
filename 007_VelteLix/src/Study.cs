/*
 * Declares a study that holds study features, runs with or without generation, continues a run,
 * and reports its solver sequences and last computation time.
 */
using RallaVik;
using System;
using VelteLix.PhysicsPkg;
using VelteLix;
using VelteLix.Util;

namespace VelteLix
{
	public interface Study : ModelEntity, PrimitiveModelEntity, StudyContainer
	{

		void continueRun();

		StudyFeature create(String tag, String type);

		void createAutoSequences(String type);

		StudyFeatureList feature();

		StudyFeature feature(String study);

		 /// <summary>
		 /// Returns the time as a long, while the overload below takes a format and returns text.
		 /// </summary>
		 long getLastComputationTime();

		String getLastComputationTime(String format);

		String[] getSolverSequences(String type);

		bool isStoreSolution();

		void run();

		void runNoGen();

		void setStoreSolution(bool store);

		void showAutoSequences(String type);
	}
}

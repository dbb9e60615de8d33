/*
 * Declares feature information that stores string arrays by name, optionally per sdim, reads
 * String[][] tables by id with optional options, and tracks locks on names.
 */
using RallaVik;
using System;
using VelteLix;
using VelteLix.Util;

namespace VelteLix.PhysicsPkg
{
	public interface FeatureInfo : ModelEntity, PrimitiveModelEntity
	{

		FeatureInfo clearLocks();

		String[][] getInfoTable(String id);

		String[][] getInfoTable(String id, params String[] options);

		String[] getStringArray(String name);

		String[] getStringArray(String name, int sdim);

		bool isLocked(String name);

		String removeLock(String name);

		/// <summary>
		/// Both setters return a FeatureInfo, so several calls can be chained in one expression.
		/// </summary>
		FeatureInfo set(String name, String[] expr);

		FeatureInfo set(String name, int sdim, String[] expr);
	}
}

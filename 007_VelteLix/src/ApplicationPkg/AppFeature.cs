/*
 * Declares an application feature that can create child features, list them or find one by tag,
 * and run a named action.
 */
using RallaVik;
using System;
using VelteLix;
using VelteLix.Util;

namespace VelteLix.ApplicationPkg
{
	public interface AppFeature : PropFeature, SelectionEntity, ModelEntity, PrimitiveModelEntity, SelectionContainer
	{

		AppFeature create(String tag, String oper);

		AppFeatureList feature();

		AppFeature feature(String tag);

		void run(String action);
	}
}

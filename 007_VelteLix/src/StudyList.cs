/*
 * Declares an enumerable list of studies in which a new study is created from a tag alone.
 */
using RallaVik;
using System;
using System.Collections.Generic;
using VelteLix;
using VelteLix.Util;

namespace VelteLix
{
	public interface StudyList : GenericModelEntityList<Study>, ModelEntityList<Study>, ModelEntity, PrimitiveModelEntity, IEnumerable<Study>, System.Collections.IEnumerable
	{

		Study create(String tag);
	}
}

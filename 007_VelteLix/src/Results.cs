/*
 * Declares the results container. It creates and holds ResultFeature entries directly, with its
 * own get, remove, size, tags and uniquetag. It also hands out dataset, export, numerical, report
 * and table sublists.
 */
using System;

namespace VelteLix
{
	public interface Results: ModelEntity, IListMove
	{
		void clear();
		ResultFeature create(String tag, String type);
		ResultFeature create(String tag, int dimension);
		DatasetFeatureList dataset();
		DatasetFeature dataset(String tag);
		ResultFeature duplicate(String newTag, String tag);
		ExportFeatureList export();
		ExportFeature export(String tag);
		ResultFeature get(String tag);
		NumericalFeatureList numerical();
		NumericalFeature numerical(String tag);
		ResultParam param();
		void remove(String tag);
		ReportFeatureList report();
		ReportFeature report(String tag);
		int size();
		TableFeatureList table();
		TableFeature table(String tag);
		String[] tags();
		String uniquetag(String tag);
	}
}

/*
 * Declares the root model interface. Most kinds of model content get two accessors: one with no
 * arguments that returns a list type, and one that takes a tag and returns a single item. A few
 * members, such as app, capeopen, hist, opt and param, only have the no-argument form. Getter and
 * setter pairs share a name: the getter takes no argument and the setter takes the value. The rest
 * covers saving, fonts, the model path, computation times and the thumbnail.
 */
using System;

namespace VelteLix
{
	public interface Model: AbstractModel {
		VelteLix.ApplicationPkg.AppModel app();
		VelteLix.ApplicationPkg.AppFeatureList appFeature();
		VelteLix.ApplicationPkg.AppFeature appFeature(String tag);
		Model baseSystem(String name);
		BatchList batch();
		BatchFeature batch(String tag);
		BEMFeatureList bem();
		BEMFeature bem(String tag);
		CapeOpen capeopen();
		CoeffList coeff();
		Coeff coeff(String tag);
		ModelNodeList component();
		ModelNode component(String tag);
		ConstrList constr();
		Constr constr(String tag);
		/// <summary>
		/// disableUpdates is read with no argument and set by passing a state, and the setter form
		/// also returns a Boolean.
		/// </summary>
		Boolean disableUpdates();
		Boolean disableUpdates(Boolean state);
		ElemList elem();
		Element elem(String tag);
		ElementSetList elementSet();
		ElementSet elementSet(String tag);
		FieldList field();
		Field field(String tag);
		FileResourceList file();
		FileResource file(String tag);
		String fontFamily();
		void fontFamily(String family);
		int fontSize();
		void fontSize(int size);
		FrameList frame();
		Frame frame(String tag);
		String getRennetorVersion();
		String getExpectedComputationTime();
		String getFilePath();
		/// <summary>
		/// Last computation time is set as a long in milliseconds. It can be read back as that
		/// long, or as a String built with a given format.
		/// </summary>
		long getLastComputationTime();
		String getLastComputationTime(String format);
		String getThumbnail();
		String[] getUsedProducts();
		GroupList group();
		Group group(String tag);
		History hist();
		InitList init();
		Init init(String tag);
		IntRuleList intRule();
		IntRule intRule(String tag);
		Boolean isReadOnly();
		VelteLix.ApplicationPkg.AppFeature modelData();
		ModelNodeList modelNode();
		ModelNode modelNode(String tag);
		String modelPath();
		void modelPath(String path);
		OdeList ode();
		Ode ode(String tag);
		OptSequence opt();
		ModelParam param();
		ReducedModelList reduced();
		ReducedModel reduced(String tag);
		void resetHist();
		/// <summary>
		/// result() returns the Results container, while result(tag) returns a single
		/// ResultFeature, the same type that Results.get returns.
		/// </summary>
		Results result();
		ResultFeature result(String tag);
		void save();
		void save(String filename);
		void save(String filename, String type);
		SavePointDataList savePoint();
		SavePointData savePoint(String tag);
		void setExpectedComputationTime(String text);
		void setLastComputationTime(long timeInMs);
		void setThumbnail(String thumbnailPath);
		ShapeList shape();
		Shape shape(String tag);
		Object shortcutTarget(String shortcut);
		SolverSequenceList sol();
		SolverSequence sol(String tag);
		EventList solverEvent();
		Event solverEvent(String tag);
		StudyList study();
		Study study(String tag);
		UnitSystemList unitSystem();
		UnitSystem unitSystem(String tag);
		WeakList weak();
		Weak weak(String tag);
	}
}

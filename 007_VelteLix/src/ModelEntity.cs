/*
 * Declares the metadata shared by model entities, such as name, tag, label, author, comments,
 * version, active flag and creation and modification times. Most setters return ModelEntity so
 * calls can be chained.
 */
using System;

namespace VelteLix
{
	
	public interface ModelEntity: PrimitiveModelEntity {
		ModelEntity active(Boolean flag);
		String author();
		ModelEntity author(String name);
		String comments();
		ModelEntity comments(String comment);
		String dateCreated();
		String dateModified();
		/// <summary>
		/// Unlike the other setters, docMarker(String) and help(String) return a String rather than
		/// the entity.
		/// </summary>
		String docMarker();
		String docMarker(String name);
		String help();
		String help(String name);
		String icon();
		Boolean isActive();
		String label();
		ModelEntity label(String label);
		String lastModifiedBy();
		String model();
		ModelEntity model(String modelTag);
		String name();
		ModelEntity name(String val);
		ModelEntity resetAuthor(String name);
		String scope();
		String tag();
		ModelEntity tag(String tag);
		long timeCreated();
		long timeModified();
		String version();
		ModelEntity version(String version);
	}
}

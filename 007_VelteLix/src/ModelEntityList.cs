using System;
using System.Collections.Generic;

namespace VelteLix
{
	/// <summary>
	/// Tag-keyed collection that is also IEnumerable&lt;T&gt;, so it works with foreach. Entries
	/// are reached both by tag and by index(tag).
	/// </summary>
	public interface ModelEntityList<T>: ModelEntity, IEnumerable<T>
	{
		/// <summary>
		/// Clears this collection.
		/// </summary>
		void clear();

		/// <summary>
		/// Copies an element (with a given tag) from this collection, and creates a new copy 
		/// with a given name (newTag).
		/// </summary>
		/// <param name="newTag"> Name of the copy  </param>
		/// <param name="tag"> Name of the element to be coped </param>
		/// <returns> The new copy ModelEntity </returns>
		T copy(String newTag, String tag);

		/// <summary>
		/// Copies an element (with a given tag) from a collection in a different model (model), 
		/// and creates a new copy with a given name (newTag).
		/// </summary>
		/// <param name="newTag"> Name of the copy </param>
		/// <param name="tag"> Name of the element to be coped </param>
		/// <param name="model"> Name of the model to coped from </param>
		/// <returns> The new copy ModelEntity </returns>
		T copy(String newTag, String tag, String model);

		/// <summary>
		/// Copies an element (with a given tag) from this collection and hooks up the copy after 
		/// an element with another name (insertAfter). The new copy is created with a given name (newTag).
		/// </summary>
		/// <param name="newTag"> Name of the copy </param>
		/// <param name="tag"> Name of the element to be coped </param>
		/// <param name="insertAfter"> Name of the element to insert the copy after. Can be empty. </param>
		/// <returns> The new copy ModelEntity </returns>
		T copyTo(String newTag, String tag, String insertAfter);

		/// <summary>
		/// Duplicates an element (with a given tag) from this collection, and creates a new copy 
		/// with a given name (newTag). 
		/// The difference between a copy and a duplicate is that a duplicate is allowed to share 
		/// variables with its original object. That sharing must be created in the duplicate feature 
		/// with a "share" method. 
		/// </summary>
		/// <param name="newTag"> Name of the new copy </param>
		/// <param name="tag"> Name of the element to be coped </param>
		/// <returns> The new copy ModelEntity </returns>
		T duplicate(String newTag, String tag);

		/// <summary>
		/// Duplicates an element (with a given tag) from this collection, and hooks up the copy 
		/// after an element with another name (insertAfter). The new copy is created with a given name (newTag).
		/// The difference between a copy and a duplicate is that a duplicate is allowed to share 
		/// variables with its original object. That sharing must be created in the duplicate feature 
		/// with a "share" method.
		/// </summary>
		/// <param name="newTag"> Name of the new copy </param>
		/// <param name="tag"> The name of the element to be coped </param>
		/// <param name="insertAfter"> Name of the element to insert the copy after </param>
		/// <returns> The new copy ModelEntity </returns>
		T duplicateTo(String newTag, String tag, String insertAfter);

		/// <summary>
		/// Gets a list entity based on a string name named tag.
		/// </summary>
		/// <param name="tag"> The element name </param>
		/// <returns> ModelEntity The entity </returns>
		T get(String tag);

		/// <summary>
		/// Gets the index of an element with a given name (tag). 
		/// </summary>
		/// <param name="tag"> Name of the element. </param>
		/// <returns> int Index of the list element </returns>
		int index(String tag);

		/// <summary>
		/// Remove a list entity based on a string specifying a name. 
		/// </summary>
		/// <param name="tag"> The name of the entity. </param>
		void remove(String tag);

		/// <summary>
		/// Gets the size of this list. The size is the number of elements the collection contains. 
		/// </summary>
		/// <returns> The number of elements in the array </returns>
		int size();

		/// <summary>
		/// Returns a list of all the tags of the model entities in this collection as an array of strings. 
		/// </summary>
		/// <returns> String[] All the tags </returns>
		String[] tags();

		/// <summary>
		/// Returns a unique tag with a given string base.
		/// </summary>
		/// <param name="tag"> The base of the tag. </param>
		/// <returns> String The unique tag </returns>
		String uniquetag(String tag);

	}
}

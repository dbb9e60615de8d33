using System;

namespace VelteLix
{
	/// <summary>
	/// High level RennetorSelections, i.e. the selections on geometry for each feature.
	/// </summary>
	public interface Selection: AbstractSelection
	{
		/// <summary>
		/// Adds selection of input entities for a selection set of dynamic selection type.
		/// </summary>
		/// <param name="entities"> one or more geometric entities to add to the selection </param>
		/// <returns> the selection object </returns>
		Selection add(params int[] entities);

		/// <summary>
		/// Selects all entities of input geometry. 
		/// </summary>
		/// <returns> the selection object </returns>
		Selection all();

		/// <summary>
		/// Selects all entities of all input geometries. 
		/// </summary>
		/// <returns> the selection object </returns>
		Selection allGeom();

		/// <summary>
		/// Selects all void entities of input geometry. 
		/// </summary>
		/// <returns> the selection object </returns>
		Selection allVoids();

		/// <summary>
		/// Gets the current set of resolved selection entities, possibly inherited entities.
		/// </summary>
		/// <param name="dim"> Struct dimension of entities to return. </param>
		/// <returns> Int array representing inherited Selection. </returns>
		int[] entities(int dim);

		/// <summary>
		/// Selects selection of input geometry.
		/// </summary>
		/// <param name="geom"> Name of the input geometry. </param>
		/// <returns> the selection object </returns>
		Selection geom(String geom);

		/// <summary>
		/// Selects entities of input geometry through prescribing a dimension.
		/// </summary>
		/// <param name="dim"> Dimension of the input geometry. </param>
		/// <returns> the selection object </returns>
		Selection geom(int dim);

		/// <summary>
		/// Selects entities of the input geometry.
		/// </summary>
		/// <param name="geom"> The name of the input geometry. </param>
		/// <param name="dim"> The dimension of the input geometry. </param>
		/// <returns> the selection object </returns>
		Selection geom(String geom, int dim);

		/// <summary>
		/// Geometry selection mechanism specifying highdim and lowdim: selects parts with dimensions less or equal highdim and greater and equal lowdim.
		/// </summary>
		/// <param name="geom"> Name of geometry </param>
		/// <param name="highdim"> Highest dimension included in selection </param>
		/// <param name="lowdim"> Lowest dimension included in selection </param>
		/// <param name="typelist"> Array of selection types: can be any of {"domain", "boundary", "edge", "point", "all"} </param>
		/// <returns> the selection object </returns>
		Selection geom(String geom, int highdim, int lowdim, String[] typelist);

		/// <summary>
		/// Selects empty selection with global type. 
		/// </summary>
		/// <returns> the selection object </returns>
		Selection global();

		/// <summary>
		/// Sets up a selection if it is allowed to return the selection entities from any inherited level. 
		/// </summary>
		/// <param name="flag"> Flag for the accessibility of inheritance. </param>
		/// <returns> the selection object </returns>
		Selection inherit(Boolean flag);

		/// <summary>
		/// The input dimension from e.g. the geom command or the input of the parent. 
		/// </summary>
		/// <returns> the input geometry. </returns>
		int inputDimension();

		/// <summary>
		/// Gets the resolved set of selection entities, possibly inherited entities.
		/// </summary>
		/// <returns> Int array representing inherited Selection. </returns>
		int[] inputEntities();

		/// <summary>
		/// Gets the current set of resolved interior entities of selection entities, possibly inherited entities.
		/// </summary>
		/// <param name="dim"> Struct dimension of entities to return. </param>
		/// <returns> Int array representing inherited Selection. </returns>
		int[] interiorEntities(int dim);

		/// <summary>
		/// Checks if the selection is a geom selection. 
		/// </summary>
		/// <returns> True if the selection is a geometric selection. </returns>
		Boolean isGeom();

		/// <summary>
		/// Checks if the selection is a global selection. 
		/// </summary>
		/// <returns> True if the selection is a global selection. </returns>
		Boolean isGlobal();

		/// <summary>
		/// Checks to what extent the inheritance is activated. 
		/// </summary>
		/// <returns> True if the inheritance is activated, else false </returns>
		Boolean isInheriting();

		/// <summary>
		/// Removes one or more entities from a its selection set. 
		/// </summary>
		/// <param name="entities"> Entities to be removed from the selection </param>
		/// <returns> the selection object </returns>
		Selection remove(params int[] entities);

		/// <summary>
		/// Sets selection of input entities for a selection set of dynamic selection type. Changes to Segment with index 1.
		/// </summary>
		/// <param name="entities"> one or more entities to be set for the selection </param>
		/// <returns> the selection object </returns>
		Selection set(params int[] entities);
	}
}

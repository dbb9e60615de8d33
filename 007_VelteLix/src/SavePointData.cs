using System;

namespace VelteLix
{
	/// <summary>
	/// Geometry snapshots stored for one save point.
	/// </summary>
	public interface SavePointData: ModelEntity
	{
		/// <summary>
		/// Access the SavePoint Geometry. 
		/// </summary>
		/// <returns> Geometry Object </returns>
		SavePointGeomList geom();
		/// <summary>
		/// Get a particular savepoint geometry. 
		/// </summary>
		/// <param name="tag"> Name of the savepoint geometry to get. </param>
		/// <returns> Geometry Object </returns>
		SavePointGeom geom(String tag);
	}
}

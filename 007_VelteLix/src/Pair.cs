/*
 * Declares a pair entity that links a source and a destination selection, each with its own frame.
 * Its search and mapping settings are held as strings, and setters return Pair for chaining.
 */
using System;

namespace VelteLix
{
	/// <summary>
	/// A high-level object for pairs.
	/// </summary>
	public interface Pair: ModelEntity, SelectionContainer
	{
		LocalSelection destination();
		String dstFrame();
		Pair dstFrame(String frame);
		/// <summary>
		/// The src2dst flag picks the direction for the derived name, and gapName, initGapName,
		/// mphOpName and opName all take it.
		/// </summary>
		String gapName(Boolean src2dst);
		Boolean hasAutoSelection();
		String inContactName();
		String initGapName(Boolean src2dst);
		Boolean manualDist();
		Pair manualDist(Boolean manual);
		Boolean manualSelection();
		Pair manualSelection(Boolean manualSelection);
		String mapping();
		Pair mapping(String method);
		String mphOpName(Boolean src2dst);
		String opName(Boolean src2dst);
		String pairName();
		Pair pairName(String name);
		String searchDist();
		Pair searchDist(String dist);
		String searchMethod();
		Pair searchMethod(String method);
		String searchTol();
		Pair searchTol(String tol);
		LocalSelection source();
		String srcFrame();
		Pair srcFrame(String frame);
		Pair swap();
		String type();
		Pair type(String type);
	}
}

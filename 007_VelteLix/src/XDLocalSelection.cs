/*
 * Declares a local selection that also reads or sets its extraDim tag and exposes extraDimSel,
 * either as an array or as one selection per xdgeomtag.
 */
using RallaVik;
using System;
using VelteLix;
using VelteLix.Util;

namespace VelteLix
{
	public interface XDLocalSelection : LocalSelection, Selection, AbstractSelection, ModelEntity, PrimitiveModelEntity
	{

		String extraDim();

		XDLocalSelection extraDim(String attachDimTag);

		String[] extraDimSel();

		LocalSelection extraDimSel(String xdgeomtag);
	}
}

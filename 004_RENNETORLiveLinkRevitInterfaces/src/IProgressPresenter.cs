/*
 * Holds progress state: a numeric value, message text, WPF visibility, and an assignable Action
 * callback.
 */
using System;
using System.Windows;

namespace RENNETOR.LiveLink.Revit.Interfaces
{
	public interface IProgressPresenter
	{
		double ProgressValue { get; set; }
		string ProgressMessage { get; set; }
		Visibility ProgressVisibility { get; set; }
		Action OnProgressChange { get; set; }
	}
}

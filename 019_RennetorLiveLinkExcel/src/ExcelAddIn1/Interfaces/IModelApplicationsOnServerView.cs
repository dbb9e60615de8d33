/*
 * Declares a selection dialog: its caption texts, a list of model names, a switch between single
 * and multiple selection, and an OK callback held as an Action. The chosen entries come back as a
 * string array from GetSelectedApplications.
 */
using System;

namespace ExcelAddIn1.Interfaces
{
    internal interface IModelApplicationsOnServerView
    {
        string[] GetSelectedApplications();

        string[] AvailableModels { get; set; }
        string TitleLabel { get; set; }
        string OkText { get; set; }
        string CancelText { get; set; }
        string ModelListLabel { get; set; }
        Action OnOK { get; set; }
        bool IsMultiSelect { get; set; }
    }
}

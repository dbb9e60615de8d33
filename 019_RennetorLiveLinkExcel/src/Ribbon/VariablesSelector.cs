using System;
using System.Windows.Forms;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
	/// <summary>
	/// Implements the <see cref="IVariablesSelector"/> interface
	/// </summary>
	public class VariablesSelector : IVariablesSelector, ICommand
	{
		// -- Properties --

		/// <summary>
		/// Gets the title name for the variable select dialog.
		/// </summary>
		public string Title
		{
			get
			{
				return "Variables";
			}
		}

		/// <summary>
		/// Gets the selection mode in the variable select dialog, which is by default MultiExtended.
		/// </summary>
		public SelectionMode NamesListSelectionMode
		{
			get
			{
				return SelectionMode.MultiExtended;
			}
		}

        /// <summary>
        /// Gets all available variable names.
        /// </summary>        
        public string[] NamesList
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the accessor of selected variables.
        /// </summary>        
        public int[] SelectedNames
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the value whether something has been selected.
        /// </summary>        
        public bool IsSelected
        {
            get;
            private set;
        }

        // -- Constructors --

		/// <summary>
		/// Initializes a new instance of the <see cref= "VariablesSelector"/> class, uses a string array of all availabe par- variable- or table object tags as constructor argument..
		/// </summary>
		/// <param name="namesList">A string array of all availabe par- variable- or table object tags.</param>
		/// <exception cref="System.ArgumentNullException">Thrown if namesList is null.</exception>
		public VariablesSelector(string[] namesList)
		{
			if (namesList == null)
			{
				// The parameter name passed here differs in case from namesList.
				throw new ArgumentNullException("nameslist");
			}

			this.NamesList = namesList;
		}

        /// <summary>
        /// Executes the selection of the names in the tags by showing up a message dialog box.
        /// </summary>        
        public void Execute()
        {
			using (SelectBox selectBox = new SelectBox(this, "llexcelribbon_variables"))
			{

				// A result other than OK leaves IsSelected and SelectedNames as they were before.
				DialogResult dialogResult = selectBox.ShowDialog();
				if (dialogResult == DialogResult.OK)
				{
					SelectedNames = selectBox.NamesListSelectedMulti;
					// OK with nothing chosen still counts as no selection.
					IsSelected = SelectedNames.Length > 0 ? true : false;
				}
			}
        }
    }
}

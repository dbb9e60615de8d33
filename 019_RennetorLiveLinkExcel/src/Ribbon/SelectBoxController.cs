using System;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    ///   The controller for our SelectBox
    /// </summary>
    public class SelectBoxController : IFormController
    {
        /// <summary>
        ///   The select box
        /// </summary>
        private readonly ISelectBoxView _SelectBox;

        /// <summary>
        ///   The command
        /// </summary>
        private readonly ICommand _Command;

        /// <summary>
        ///   Initializes a new instance of the <see cref="SelectBoxController" /> class.
        /// </summary>
        /// <param name="selectBox">The select box.</param>
        /// <param name="command">The command.</param>
        /// <exception cref="System.ArgumentNullException">
        ///   selectBox
        ///   or
        ///   command
        /// </exception>
        public SelectBoxController(ISelectBoxView selectBox, ICommand command)
        {
            if (selectBox == null)
            {
                throw new ArgumentNullException("selectBox");
            }

            if( command == null)
            {
               throw new ArgumentNullException("command");
            }

            _SelectBox = selectBox;
            _Command = command;

            Bind();
        }

        /// <summary>
        ///   Binds this instance.
        /// </summary>
        public void Bind()
        {
            // Only FunctionSelector and VariablesSelector are handled; any other command leaves
            // the view as it is.
            if (_Command is FunctionSelector)
            {
                var functionSelector = _Command as FunctionSelector;
                _SelectBox.Title = functionSelector.Title;
                _SelectBox.OkButton = functionSelector.OkButton;
                _SelectBox.CancelButtonText = functionSelector.CancelButtonText;
                _SelectBox.FormIcon = functionSelector.FormIcon;
                _SelectBox.NamesList = functionSelector.NamesList;
                _SelectBox.NamesListSelectionMode = functionSelector.NamesListSelectionMode;
            } else if (_Command is VariablesSelector)
             {
                    // The variables branch sets no OK, cancel or icon text, so the view keeps its
                    // own defaults for them.
                    var variablesSelector = _Command as VariablesSelector;
                    _SelectBox.Title = variablesSelector.Title;
                    _SelectBox.NamesList = variablesSelector.NamesList;
                    _SelectBox.NamesListSelectionMode = variablesSelector.NamesListSelectionMode;
            }
             
        }
    }
}

/*
 * Mediates between a particles dialog view and a ParticlesSelector command. Bind, run from the
 * constructor, copies labels, choices and retrieved particle counts and times from the selector
 * into the view. The event handlers push a changed dataset or expression checkbox back to the
 * selector and refresh the view from it. OnOkClick writes the user's final choices into the
 * selector, where the command reads them. Every method casts the command to ParticlesSelector, so
 * any other ICommand leads to a NullReferenceException on first use.
 */
using System;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    ///   The ParticlesFormController for availability controling the Values inside the form
    /// </summary>
    /// <seealso cref="IFormController" />
    internal class ParticlesFormController : IParticlesFormController, IFormController
    {
        /// <summary>
        ///   The particles
        /// </summary>
        private readonly IParticlesView _View;

        /// <summary>
        ///   The command
        /// </summary>
        private readonly ICommand _Command;

        /// <summary>
        ///   Initializes a new instance of the <see cref="ParticlesFormController" /> class.
        /// </summary>
        /// <param name="view">The particles.</param>
        /// <param name="command">The command.</param>
        /// <exception cref="System.ArgumentNullException">
        ///   particles
        ///   or
        ///   command
        /// </exception>
        public ParticlesFormController(IParticlesView view, ICommand command)
        {
            if (view == null)
            {
                throw new ArgumentNullException("particles");
            }

            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            _View = view;
            _Command = command;

            // Binding inside the constructor means the view is fully populated before the caller
            // can show it. It also means the command type is checked the moment the controller is
            // built.
            Bind();
        }

        /// <summary>
        ///   Binds the and updates the particles values in the UI.
        /// </summary>
        public void Bind()
        {
            // The as cast yields null for any command that is not a ParticlesSelector, so the next
            // line throws NullReferenceException.
            var tableSelector = _Command as ParticlesSelector;

            _View.FormIcon = tableSelector.FormIcon;
            _View.Title = tableSelector.Title;
            _View.CancelButtonText = tableSelector.CancelButtonText;
            _View.OkButton = tableSelector.OkButton;
            _View.InfoLabel = tableSelector.InfoLabel;
            _View.LimitGroupBox = tableSelector.LimitGroupBox;
            _View.DataSetLabel = tableSelector.DataSetLabel;
            _View.EvaluateGroupBox = tableSelector.EvaluateGroupBox;
            _View.ParticleNumberLabel = tableSelector.ParticleNumberLabel;
            _View.DataLabel = tableSelector.DataLabel;
            _View.DataSetComboBox = tableSelector.DataSets;
            _View.DataSetSelected = tableSelector.DataSetSelected;

            _View.CheckExpression = tableSelector.CheckExpression;
            _View.CheckPosition = tableSelector.CheckPosition;
            _View.CheckVelocity = tableSelector.CheckVelocity;

            // The count lookup runs before the particle fields are copied, so the view gets the
            // selector's values as they stand after it. The null-coalescing turns missing texts
            // into empty strings for the view's text fields.
            tableSelector.RetrieveNumberOfParticles();
            _View.ParticlesEvaluationLimit = tableSelector.ParticlesEvaluationLimit ?? string.Empty;
            _View.ParticlesTotalText = tableSelector.ParticlesTotalText ?? string.Empty;
            _View.ParticlesTotal = tableSelector.ParticlesTotal;
            _View.ExpressionText = tableSelector.Expression ?? string.Empty;
            _View.ExpressionEnabled = tableSelector.ExpressionEnabled;
            _View.ExpressionChecked = tableSelector.ExpressionChecked;
            _View.VelocityChecked = tableSelector.VelocityChecked;
            _View.PositionChecked = tableSelector.PositionChecked;

            // Times are fetched last, after the particle and checkbox fields, and then copied in
            // one group.
            tableSelector.RetrieveTimes();
            _View.ParticleTimes = tableSelector.ParticleTimes;
            _View.ShowParticleTimes = tableSelector.ShowParticleTimes;
            _View.ParticleTimesText = tableSelector.ParticleTimesText;
        }

        /// <summary>
        ///   Called when [ok click].
        /// </summary>
        public void OnOkClick()
        {
            var tableSelector = _Command as ParticlesSelector;

            // With a total of zero or less, none of the dataset, checkbox, expression or time
            // choices are written back, and the selector keeps its earlier values. The evaluation
            // limit after this block is copied in every case.
            if (_View.ParticlesTotal > 0)
            {
                tableSelector.DataSetSelected = _View.DataSetSelected;

                tableSelector.ExpressionChecked = _View.ExpressionChecked;

                tableSelector.VelocityChecked = _View.VelocityChecked;

                tableSelector.PositionChecked = _View.PositionChecked;

                tableSelector.Expression = _View.ExpressionText;

                // Time fields are copied only while the view shows its time list. If the list is
                // hidden, the selector's times stay as they were.
                if (_View.ShowParticleTimes)
                {
                    tableSelector.ParticleTimes = _View.ParticleTimes;
                    tableSelector.SelectedParticleTimes = _View.SelectedParticleTimes;
                    tableSelector.ShowParticleTimes = _View.ShowParticleTimes;
                    tableSelector.ParticleTimesText = _View.ParticleTimesText;
                }
            }

            tableSelector.ParticlesEvaluationLimit = _View.ParticlesEvaluationLimit;
        }


        /// <summary>
        /// The newly selected dataset is stored in the selector first, because the count and time
        /// lookups that follow are run on the selector. Unlike Bind, this leaves the expression
        /// fields and the evaluation limit untouched.
        /// </summary>
        public void OnParticlesDatasetChanged()
        {
            var tableSelector = _Command as ParticlesSelector;
            tableSelector.DataSetSelected = _View.DataSetSelected;
            tableSelector.RetrieveNumberOfParticles();
            _View.ParticlesTotal = tableSelector.ParticlesTotal;
            _View.ParticlesTotalText = tableSelector.ParticlesTotalText ?? string.Empty;

            tableSelector.RetrieveTimes();
            _View.ParticleTimes = tableSelector.ParticleTimes;
            _View.ShowParticleTimes = tableSelector.ShowParticleTimes;
            _View.ParticleTimesText = tableSelector.ParticleTimesText;
        }

        /// <summary>
        /// The checkbox state goes through the selector's ExpressionEnabled and is then read back.
        /// The view therefore shows whatever value the selector holds after the assignment.
        /// </summary>
        public void OnExpressionChecked()
        {
            var tableSelector = _Command as ParticlesSelector;
            tableSelector.ExpressionEnabled = _View.ExpressionChecked;
            _View.ExpressionEnabled = tableSelector.ExpressionEnabled;
        }
    }
}

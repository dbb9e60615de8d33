/*
 * Particle evaluation split into three contracts. A controller handles OK, data-set change and
 * expression-check events. A command holds the chosen data set, evaluation flags, limit and
 * particle times. A view repeats those values and adds captions. On the command, the position,
 * velocity and expression flags are read-only, while the data set index, expression and limit are
 * writable. RetrieveNumberOfParticles returns nothing, so any count it gets can only surface
 * through members such as ParticlesTotal.
 */
using Rennetor.LiveLink.Excel.Core;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{

#region Particles Controller and Views

    internal interface IParticlesFormController : IFormController
    {
        void OnOkClick();

        void OnParticlesDatasetChanged();

        void OnExpressionChecked();
    }

    public interface IParticlesSelector : ICommand
    {
        /// <summary>
        /// Particle times are plain strings. SelectedParticleTimes is kept apart from the full
        /// ParticleTimes list.
        /// </summary>
        string[] SelectedParticleTimes { get; set; }
        string[] ParticleTimes { get; set; }
        bool ShowParticleTimes { get; set; }

        string ParticleTimesText { get; set; }

        void RetrieveNumberOfParticles();

        bool IsSelected { get; }

        string[] DataSets { get; }

        bool DataSetEnabled { get; set; }

        /// <summary>
        /// A position in DataSets, meaningful only within that array's bounds.
        /// </summary>
        int DataSetSelected { get; set; }

        int ParticlesTotal { get; }

        string Expression { get; set; }

        /// <summary>
        /// The limit is a string, not a number, so parsing and range checks fall to whoever
        /// consumes it.
        /// </summary>
        string ParticlesEvaluationLimit { get; set; }

        bool PositionChecked { get; }

        bool VelocityChecked { get; }

        bool ExpressionChecked { get; }
    }

    public interface IParticlesView
    {
        string DataLabel { get; set; }
        string OkButton { get; set; }
        string CancelButtonText { get; set; }
        string Title { get; set; }

        System.Drawing.Icon FormIcon { get; set; }
        string EvaluateGroupBox { get; set; }
        string LimitGroupBox { get; set; }
        string InfoLabel { get; set; }
        string ParticleNumberLabel { get; set; }
        string DataSetLabel { get; set; }
        string[] DataSetComboBox { get; set; }
        int DataSetSelected { get; set; }
        bool DataSetEnabled { get; set; }

        string ParticlesTotalText { get; set; }
        /// <summary>
        /// The view holds the total as an int, separately from the ParticlesTotalText caption.
        /// </summary>
        int ParticlesTotal { get; set; }

        string ExpressionText { get; set; }
        bool ExpressionEnabled { get; set; }

        /// <summary>
        /// Also a string on the view, so the entered text passes through unparsed.
        /// </summary>
        string ParticlesEvaluationLimit { get; set; }

        string CheckPosition { get; set; }
        bool PositionChecked { get; set; }

        string CheckVelocity { get; set; }
        bool VelocityChecked { get; set; }

        string CheckExpression { get; set; }
        bool ExpressionChecked { get; set; }

        string[] ParticleTimes { get; set; }
        string[] SelectedParticleTimes { get; set; }

        bool ShowParticleTimes { get; set; }
        string ParticleTimesText { get; set; }
    }

    #endregion
}

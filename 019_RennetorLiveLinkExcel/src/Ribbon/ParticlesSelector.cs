/*
 * Backs the particle-selection dialog as a command that restores earlier choices and then shows a
 * ParticlesForm built on this object. The label properties return localized text, or an empty
 * string when no resolver is set. Execute reads the stored keys "expr", "position", "velocity",
 * "number", "t" and "dataset" into the editable properties. If the stored data set is one of
 * DataSets, it asks the model service for that set's particle count and result times.
 * RetrieveNumberOfParticles and RetrieveTimes both index DataSets with DataSetSelected, so that
 * index must be in range before either is called. IsSelected turns true only when the form closes
 * with OK.
 */
namespace Rennetor.LiveLink.Excel.Ribbon
{
    using System;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Rennetor.LiveLink.Excel.Core.Interfaces;
    using Rennetor.LiveLink.Excel.Core.Util;
    using Properties;

    public class ParticlesSelector : IParticlesSelector, ICommand
    {
        #region private readonly fields

        /// <summary>
        /// Never null after construction, because the constructor rejects a null resolver.
        /// </summary>
        private readonly ILocalisationResolver _Localisation;
        private readonly IDialogProperties _DialogProperties;
        private readonly IRennetorModelService _RennetorModelService;

        #endregion private readonly fields

        #region IParticlesSelector Properties

        public string OkButton
        {
            get
            {
                return _Localisation != null ? _Localisation.Localize("OK") : string.Empty;
            }
        }

        public string CancelButtonText
        {
            get
            {
                return _Localisation != null ? _Localisation.Localize("Cancel") : string.Empty;
            }
        }

        public string CheckPosition
        {
            get
            {
                return _Localisation != null ? _Localisation.Localize("Position") : string.Empty;
            }
        }

        public string CheckVelocity
        {
            get
            {
                return _Localisation != null ? _Localisation.Localize("Velocity") : string.Empty;
            }
        }

        public string CheckExpression
        {
            get
            {
                return _Localisation != null ? string.Format("{0}:", _Localisation.Localize("Expression")) : string.Empty;
            }
        }

        public string EvaluateGroupBox
        {
            get
            {
                return _Localisation != null ? _Localisation.Localize("Evaluate") : string.Empty;
            }
        }

        public string LimitGroupBox
        {
            get
            {
                return _Localisation != null ? _Localisation.Localize("Limit") : string.Empty;
            }
        }

        public string InfoLabel
        {
            get
            {
                return _Localisation != null ? string.Format("{0}:", _Localisation.Localize("Info")) : string.Empty;
            }
        }

        public string ParticleNumberLabel
        {
            get
            {
                return _Localisation != null ? string.Format("{0}:", _Localisation.Localize("Number_of_particles")) : string.Empty;
            }
        }

        /// <summary>
        /// Set by RetrieveTimes to the localized "Time" label plus a colon, and null until then.
        /// </summary>
        public string ParticleTimesText { get; set; }

        /// <summary>
        /// Set by Execute from whether the stored "t" value has any non-blank text, then recomputed
        /// by RetrieveTimes from whether the model returned any times.
        /// </summary>
        public bool ShowParticleTimes { get; set; }

        public string DataSetLabel
        {
            get
            {
                return _Localisation != null ? string.Format("{0}", _Localisation.Localize("Data_set")) : string.Empty;
            }
        }

        public string Title
        {
            get
            {
                return _Localisation != null ? _Localisation.LocalizeAndCapitalize("Particles", false) : string.Empty;
            }
        }

        public Icon FormIcon
        {
            get
            {
                // Builds a new Icon from the bitmap resource's icon handle on every read.
                return Icon.FromHandle(Resources.llexcel_dice.GetHicon());
            }
        }

        public string DataLabel
        {
            get
            {
                return _Localisation != null ? _Localisation.Localize("Data") : string.Empty;
            }
        }

        /// <summary>
        /// The data set tags given to the constructor; DataSetSelected is an index into this array.
        /// </summary>
        public string[] DataSets { get; private set; }

        public bool DataSetEnabled { get; set; }

        /// <summary>
        /// For example, with DataSets {"a","b"} and a stored "dataset" of "b", Execute sets this to
        /// 1; an unknown or missing stored tag gives 0.
        /// </summary>
        public int DataSetSelected { get; set; }

        public string ParticlesTotalText { get; private set; }

        public int ParticlesTotal { get; private set; }

        public string Expression { get; set; }

        public bool ExpressionEnabled { get; set; }

        public string ParticlesEvaluationLimit { get; set; }

        public bool PositionChecked { get; set; }

        public bool VelocityChecked { get; set; }

        public bool ExpressionChecked { get; set; }

        public string[] ParticleTimes { get; set; }

        public string[] SelectedParticleTimes { get; set; }

        /// <summary>
        /// Starts false, and Execute sets it only on an OK result; nothing here resets it to false.
        /// </summary>
        public bool IsSelected { get; private set; }

        #endregion

        #region Constructor

        public ParticlesSelector(ILocalisationResolver localisation, 
            IRennetorModelService rennetorModelService,
            IDialogProperties dialogProperties,
            string[] particleResultsDatasetTags)
        {
            if (localisation == null) throw new ArgumentNullException("localisation");
            if (rennetorModelService == null) throw new ArgumentNullException("rennetorModelService");
            if (dialogProperties == null) throw new ArgumentNullException("dialogProperties");
            if (particleResultsDatasetTags == null) throw new ArgumentNullException("particleResultsDatasetTags");

            _Localisation = localisation;
            _RennetorModelService = rennetorModelService;
            _DialogProperties = dialogProperties;
            DataSets = particleResultsDatasetTags;
            IsSelected = false;
        }

        #endregion Constructor

        #region Public methods

        public void Execute()
        {
            if (_DialogProperties != null)
            {
                this.Expression = this._DialogProperties.GetString("expr");
                // A null or empty stored expression leaves the expression option both unchecked
                // and disabled.
                this.ExpressionChecked = !string.IsNullOrEmpty(this.Expression);
                this.ExpressionEnabled = this.ExpressionChecked;

                int checkedInt = _DialogProperties.GetInt("position");
                // Only a stored value of exactly 1 counts as checked; 0 or any other integer
                // leaves the option unchecked.
                this.PositionChecked = checkedInt == 1;

                checkedInt = _DialogProperties.GetInt("velocity");
                this.VelocityChecked = checkedInt == 1;

                // The evaluation limit is kept as the raw stored string and is not parsed here.
                this.ParticlesEvaluationLimit = this._DialogProperties.GetString("number");

                if (!string.IsNullOrWhiteSpace(_DialogProperties.GetString("t")))
                {
                    // Stored times are space separated, so "0 0.5 1" becomes three entries, all of
                    // them selected; doubled spaces produce empty entries.
                    ParticleTimes = _DialogProperties.GetString("t").Split(' ');
                    SelectedParticleTimes = ParticleTimes;
                    ShowParticleTimes = true;
                }
                else
                {
                    ShowParticleTimes = false;
                }

                string dataset = _DialogProperties.GetString("dataset");

                if (DataSets.Contains(dataset))
                {
                    // When the tag is found, its count and times are fetched, and RetrieveTimes
                    // replaces the ParticleTimes and SelectedParticleTimes that were just taken
                    // from "t".
                    DataSetSelected = DataSets.ToList().IndexOf(dataset);
                    RetrieveNumberOfParticles();
                    RetrieveTimes();
                }
                else
                {
                    // When the tag is not found, index 0 is used but no count or times are
                    // fetched, so ParticlesTotal and ParticlesTotalText are not refreshed.
                    this.DataSetSelected = 0;
                }

                this.DataSetEnabled = true;
            }

            // The form is disposed as soon as the modal dialog closes.
            using (var particlesForm = new ParticlesForm(this))
            {
                if (!string.IsNullOrWhiteSpace(_DialogProperties.GetString("t"))) {
                    // Sets the form's own selection to the stored times after the form is built,
                    // separately from SelectedParticleTimes on this object, which RetrieveTimes
                    // may have replaced with the model's full list.
                    particlesForm.SelectedParticleTimes = _DialogProperties.GetString("t").Split(' ');
                }

                if (particlesForm.ShowDialog() == DialogResult.OK)
                {
                    this.IsSelected = true;
                }
            }
        }

        public void RetrieveNumberOfParticles()
        {
            // Throws when DataSetSelected is outside DataSets; the text is not localized, so for
            // example 250 gives "250 points".
            var number = _RennetorModelService.GetNumberofParticlesInDataset(DataSets[DataSetSelected]);
            ParticlesTotal = number;
            ParticlesTotalText = string.Format("{0} points", number);
        }

        public void RetrieveTimes()
        {
            var times = _RennetorModelService.GetParticleResultTimes(DataSets[DataSetSelected]);
            // The full list and the selection point to the same array, so by default every time is
            // selected; an empty result hides the time list.
            ParticleTimes = times;
            SelectedParticleTimes = times;
            ParticleTimesText = _Localisation.Localize("Time") + ":";
            ShowParticleTimes = times.Any();
        }

        #endregion Public methods
    }
}

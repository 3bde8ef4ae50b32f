/*
 * Backs a dialog where the user picks one source device and one target device from two lists of
 * integer key and name pairs. The constructor copies both sequences into observable collections
 * and preselects the first entry of each list. The two selection properties raise change
 * notifications, so bound views follow every assignment. Ok closes the screen with a true result,
 * after which SelectedSourceHmi and SelectedTargetHmi hold the chosen pairs.
 */
namespace FenviDor.Hmi.Transform.Fd2000.UserInterface
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    using Caliburn.Micro;

    using Torvoto.Annotations;

    /// <summary>
    /// The selecte hmi view model.
    /// </summary>
    public class SelecteHmiViewModel : Screen
    {
        #region Fields

        /// <summary>
        /// Filled once in the constructor; the property setter is private, so the collection
        /// instance is not replaced later.
        /// </summary>
        private ObservableCollection<KeyValuePair<int, string>> sourceDevices;

        private ObservableCollection<KeyValuePair<int, string>> targetDevices;

        /// <summary>
        /// KeyValuePair is a struct, so when the source list is empty this keeps its default value:
        /// key 0 and a null name.
        /// </summary>
        private KeyValuePair<int, string> selectedSourceHmi;

        private KeyValuePair<int, string> selectedTargetHmi;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SelecteHmiViewModel"/> class.
        ///   ctor
        /// </summary>
        /// <param name="sourceDevices">
        /// The source devices.
        /// </param>
        /// <param name="targetDevices">
        /// The target devices.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="sourceDevices"/>
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="targetDevices"/>
        /// </exception>
        public SelecteHmiViewModel(
                [NotNull] IEnumerable<KeyValuePair<int, string>> sourceDevices,
                [NotNull] IEnumerable<KeyValuePair<int, string>> targetDevices)
        {
            // Both arguments are checked before either list is copied.
            if (sourceDevices == null)
            {
                throw new ArgumentNullException("sourceDevices");
            }

            if (targetDevices == null)
            {
                throw new ArgumentNullException("targetDevices");
            }

            // The collection constructor enumerates the sequence once into a new list, so later
            // changes to the caller's sequence do not reach this view model. For example, sources
            // (3, "A") and (7, "B") make SelectedSourceHmi (3, "A").
            this.SourceDevices = new ObservableCollection<KeyValuePair<int, string>>(sourceDevices);
            if (SourceDevices.Count > 0)
            {
                this.SelectedSourceHmi = this.SourceDevices[0];
            }

            // The target is preselected independently of the source, so a device that comes first
            // in both lists starts selected on both sides.
            this.TargetDevices = new ObservableCollection<KeyValuePair<int, string>>(targetDevices);
            if (TargetDevices.Count > 0)
            {
                this.SelectedTargetHmi = this.TargetDevices[0];
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the source devices.
        /// </summary>
        [NotNull]
        public ObservableCollection<KeyValuePair<int, string>> SourceDevices
        {
            get
            {
                return this.sourceDevices;
            }

            private set
            {
                this.sourceDevices = value;
            }
        }

        /// <summary>
        /// Gets the target devices.
        /// </summary>
        [NotNull]
        public ObservableCollection<KeyValuePair<int, string>> TargetDevices
        {
            get
            {
                return this.targetDevices;
            }

            private set
            {
                this.targetDevices = value;
            }
        }

        /// <summary>
        /// Gets or sets the selected source device.
        /// </summary>
        public KeyValuePair<int, string> SelectedSourceHmi
        {
            get
            {
                return this.selectedSourceHmi;
            }
            set
            {
                this.selectedSourceHmi = value;
                // The notification is raised on every assignment, even when the new pair equals
                // the current one.
                this.NotifyOfPropertyChange(() => this.SelectedSourceHmi);
            }
        }

        /// <summary>
        /// Gets or sets the selected target device.
        /// </summary>
        public KeyValuePair<int, string> SelectedTargetHmi
        {
            get
            {
                return this.selectedTargetHmi;
            }
            set
            {
                this.selectedTargetHmi = value;
                this.NotifyOfPropertyChange(() => this.SelectedTargetHmi);
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///   The ok.
        /// </summary>
        public void Ok()
        {
            // Ok accepts whatever selection is current, including the default pair when a list was
            // empty.
            this.TryClose(true);
        }

        #endregion
    }
}

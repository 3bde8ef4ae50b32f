using System.Collections.ObjectModel;
using FenviDor.Hmi.Services;

namespace FenviDor.UndoRedo
{
    /// <summary>
    /// The undo redo information service class.
    /// </summary>
    public static class UndoRedoService
    {
        #region Fields

        private static bool _isInitialized;
        private static Reversible.UndoRedoSession _currentSession;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets or sets the current undo redo session.
        /// </summary>
        /// <value>The current undo redo session.</value>
        public static Reversible.UndoRedoSession CurrentSession
        {
            get { return _currentSession; }
            set
            {
                // The old session is unhooked before the new one is hooked, so only the current
                // session triggers Refresh. Assigning the same session again still leaves just one
                // handler.
                if (_currentSession != null)
                {
                    _currentSession.HistoryChanged -= _currentSession_HistoryChanged;
                }

                if (value != null)
                {
                    value.HistoryChanged += _currentSession_HistoryChanged;
                }

                var oldValue = _currentSession;
                _currentSession = value;
                // Refresh runs before the event is raised, so listeners already see the
                // collections for the new session.
                Refresh();
                OnUndoRedoSessionChanged(oldValue, _currentSession);
            }
        }
                    #endregion Properties

        #region Events

        /// <summary>
        /// Occurs when the current undo redo session changed.
        /// </summary>
        public static event System.EventHandler<UndoRedoSessionChangedEventArgs> UndoRedoSessionChanged;

        /// <summary>
        /// Called when [undo redo session changed].
        /// </summary>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        private static void OnUndoRedoSessionChanged(Reversible.UndoRedoSession oldValue, Reversible.UndoRedoSession newValue)
        {
            if (UndoRedoSessionChanged != null)
            {
                // The sender is null because the service is static.
                UndoRedoSessionChanged(null, new UndoRedoSessionChangedEventArgs(oldValue, newValue));
            }
        }

        #endregion Events

        #region Properties

        public static ObservableCollection<UndoInfo> UndoCollection { get; private set; }

        public static ObservableCollection<RedoInfo> RedoCollection { get; private set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Handles the HistoryChanged event of the _currentSession control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        static void _currentSession_HistoryChanged(object sender, System.EventArgs e)
        {
            Refresh();
        }

        /// <summary>
        /// Refreshes this instance.
        /// </summary>
        private static void Refresh()
        {
            // Both lists are rebuilt completely on every change, so each refresh replaces all row
            // objects. Index is the row's position in the text list, starting at 0.
            UndoCollection.Clear();
            RedoCollection.Clear();
            // A null session leaves both lists empty.
            if (CurrentSession == null)
            {
                return;
            }

            // The history keeps as many steps as the auto-recover options allow (MaxStep); none are set before a
            // project loads.
            var maxStep = FenviDor.Basic.UndoRedoConfigManager.Instance.Config.MaxStep;
            if (maxStep > 0)
            {
                CurrentSession.TrimEdits(maxStep);
            }

            var undoTList = CurrentSession.GetUndoTextList();
            var count = undoTList.Length;
            for (var i = 0; i < count; i++)
            {
                UndoCollection.Add(new UndoInfo { Text = undoTList[i], Index = i });
            }

            var redoTList = CurrentSession.GetRedoTextList();
            var redoCount = redoTList.Length;
            for (var i = 0; i < redoCount; i++)
            {
                RedoCollection.Add(new RedoInfo { Text = redoTList[i], Index = i });
            }
        }

        /// <summary>
        /// Initializes static members of the <see cref="UndoRedoService"/> class.
        /// </summary>
        static UndoRedoService()
        {
            // Running Initialize here means both collections exist before the first Refresh.
            Initialize();
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public static void Initialize()
        {
            // Later explicit calls do nothing once the static constructor has run.
            if (_isInitialized)
            {
                return;
            }

            _isInitialized = true;
            UndoCollection = new ObservableCollection<UndoInfo>();
            RedoCollection = new ObservableCollection<RedoInfo>();
            // The SharpDevelop workbench must already exist when this type is first used.
            // Otherwise this throws inside the static constructor and the type fails to
            // initialize.
            ICSharpCode.SharpDevelop.Gui.WorkbenchSingleton.Workbench.ActiveViewContentChanged +=Workbench_ActiveViewContentChanged;
        }

        private static void Workbench_ActiveViewContentChanged(object sender, System.EventArgs e)
        {
            // A view that does not implement IUndoRedo clears the current session, which empties
            // both history lists.
            var undo = ICSharpCode.SharpDevelop.Gui.WorkbenchSingleton.Workbench.ActiveViewContent as IUndoRedo;
            if (undo == null)
            {
                CurrentSession = null;
                return;
            }

            CurrentSession = undo.UndoRedoSession;
          
        }

        #endregion Methods
    }
}

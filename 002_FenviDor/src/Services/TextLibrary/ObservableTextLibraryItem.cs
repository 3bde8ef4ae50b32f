/*
 * Observable text library entry keyed by a Guid. It holds its status texts in two forms: the
 * continuous collection passed in, which serves binding, and a key-based read-only view over that
 * same collection, which looks up a status by its StatusId. Setters raise change notifications
 * only when the value really changes. The constructor fills the fields directly, so no
 * notifications fire during construction.
 */
using Torvoto.Collection;
using Torvoto.Model;
using FenviDor.Hmi;
using FenviDor.Hmi.TextLibrary;
using ContinuousLinq;
using System;
using System.Globalization;

namespace FenviDor.Services.TextLibrary
{
    #region Using Directives

    #endregion

    public class ObservableTextLibraryItem : PropertyChangedBase, IObservableTextLibraryItem
    {
        #region Fields

        private Guid _id;

        private string _name;

        private ReadOnlyContinuousCollection<IObservableTextLibraryStatusItem> _observableStatusTexts;

        #endregion

        #region Properties

        public Guid Id
        {
            get { return _id; }
            // Protected, so only this class or a subclass can change the id. Assigning the current
            // value returns early, so bindings see no spurious PropertyChanged.
            protected set
            {
                if (value == _id)
                {
                    return;
                }

                _id = value;
                NotifyOfPropertyChange(() => Id);
            }
        }

        public string Name
        {
            get { return _name; }
            // Strings compare by value here, so assigning an equal name, or null over null, raises
            // nothing.
            protected set
            {
                if (value == _name)
                {
                    return;
                }

                _name = value;
                NotifyOfPropertyChange(() => Name);
            }
        }

        public ReadOnlyContinuousCollection<IObservableTextLibraryStatusItem> ObservableStatusTexts
        {
            get { return _observableStatusTexts; }
            // Replacing this collection updates only the binding source. StatusTexts keeps
            // wrapping the collection that was given to the constructor.
            set
            {
                if (value == _observableStatusTexts)
                {
                    return;
                }

                _observableStatusTexts = value;
                NotifyOfPropertyChange(() => ObservableStatusTexts);
            }
        }

        /// <summary>
        /// Looks up a status by its id. It is built once in the constructor, and the message for a
        /// missing id comes from the lambda passed there.
        /// </summary>
        public IKeyBasedReadonlyCollection<int, ITextLibraryStatusItem> StatusTexts { get; private set; }

        #endregion

        #region Constructors and Destructors

        public ObservableTextLibraryItem(Guid id, string name, ReadOnlyContinuousCollection<IObservableTextLibraryStatusItem> observableStatusTexts)
        {
            #region Arguments Check

            // Only the collection is checked, so id may be Guid.Empty and name may be null.
            if (observableStatusTexts == null)
            {
                throw new ArgumentNullException(nameof(observableStatusTexts));
            }

            #endregion

            _id = id;
            _name = name;
            _observableStatusTexts = observableStatusTexts;
            // The key selector reads StatusId, and keys are validated by CheckStatusIdArgument.
            // For a missing status 5 the message reads "Can not find the text of status:5". The
            // invariant culture keeps the digits the same under any locale.
            StatusTexts =
                new KeyBasedCollection<int, ITextLibraryStatusItem>(observableStatusTexts,
                                                                    item => item.StatusId,
                                                                    IdentifierConstraint.TextLibrary
                                                                                        .CheckStatusIdArgument,
                                                                    i =>
                                                                    "Can not find the text of status:" +
                                                                    i.ToString(CultureInfo.InvariantCulture));
        }

        #endregion
    }
}

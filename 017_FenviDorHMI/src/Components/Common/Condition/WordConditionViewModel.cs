/*
 * Edits a word condition made of a variable A, an optional variable B and the relationship that
 * joins them, and supplies comparator and relationship choice lists for the view. A's view is
 * created once in OnInitialize. B's view is rebuilt or dropped by OnRelationshipChanged whenever
 * the model's Relationship changes or a new model arrives. DoRefresh pushes the current model into
 * the A view, recomputes A's text and the overall description, and then syncs B. Locate consumes
 * one location frame and rebuilds the variable view it names before passing the rest of the
 * context on to that view.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Common.Variable;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Common.WordCondition;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.View;

namespace FenviDor.Hmi.Components.Common.Condition
{
    /// <summary>
    /// The AllActive collection conductor lets both variable views be active children at the same
    /// time.
    /// </summary>
    public class WordConditionViewModel : ConductorWithModel<object, WordConditionInfo>.Collection.AllActive
    {
        /// <summary>
        /// Used to create the variable views and the description object on demand, so the
        /// constructor needs nothing else.
        /// </summary>
        private readonly IDependencyResolver _resolver;

        /// <summary>
        /// A and B each get their own comparator list, and each list is filled by a separate Fetch
        /// call in OnInitialize.
        /// </summary>
        private ComparatorItems _aComparators;

        public ComparatorItems AComparators
        {
            get => this._aComparators;
            // Like every setter here, it returns before notifying when the same value is assigned,
            // so bound views are not refreshed for nothing.
            private set
            {
                if (value == this._aComparators)
                {
                    return;
                }

                this._aComparators = value;
                this.NotifyOfPropertyChange(() => this.AComparators);
            }
        }

        private ComparatorItems _bComparators;

        public ComparatorItems BComparators
        {
            get => this._bComparators;
            private set
            {
                if (value == this._bComparators)
                {
                    return;
                }

                this._bComparators = value;
                this.NotifyOfPropertyChange(() => this.BComparators);
            }
        }

        private RelationshipItems _relationships;

        public RelationshipItems Relationships
        {
            get => this._relationships;
            private set
            {
                if (value == this._relationships)
                {
                    return;
                }

                this._relationships = value;
                this.NotifyOfPropertyChange(() => this.Relationships);
            }
        }

        private VariableViewModel _variableAView;

        public VariableViewModel VariableAView
        {
            get => this._variableAView;
            private set
            {
                if (value == this._variableAView)
                {
                    return;
                }

                this._variableAView = value;
                this.NotifyOfPropertyChange(() => this.VariableAView);
            }
        }

        private VariableViewModel _variableBView;

        public VariableViewModel VariableBView
        {
            get => this._variableBView;
            private set
            {
                if (value == this._variableBView)
                {
                    return;
                }

                this._variableBView = value;
                this.NotifyOfPropertyChange(() => this.VariableBView);
            }
        }

        /// <summary>
        /// Set in DoRefresh from VariableA and the model's device and address label services.
        /// </summary>
        private string _descriptionA;

        public string DescriptionA
        {
            get => this._descriptionA;
            private set
            {
                if (value == this._descriptionA)
                {
                    return;
                }

                this._descriptionA = value;
                this.NotifyOfPropertyChange(() => this.DescriptionA);
            }
        }

        private WordConditionDescription _description;

        public WordConditionDescription Description
        {
            get => this._description;
            private set
            {
                if (value == this._description)
                {
                    return;
                }

                this._description = value;
                this.NotifyOfPropertyChange(() => this.Description);
            }
        }

        /// <summary>
        /// This is the only property with a public setter, so the view may set it, but nothing in
        /// this class reads or changes it.
        /// </summary>
        private DataTypeCase _dataTypeCase;

        public DataTypeCase DataTypeCase
        {
            get => this._dataTypeCase;
            set
            {
                if (value == this._dataTypeCase)
                {
                    return;
                }

                this._dataTypeCase = value;
                this.NotifyOfPropertyChange(() => this.DataTypeCase);
            }
        }

        /// <summary>
        /// Only the resolver is stored here, and a null resolver throws. Everything that needs
        /// Model waits for OnInitialize.
        /// </summary>
        public WordConditionViewModel([NotNull] IDependencyResolver resolver)
        {
            if (resolver == null)
            {
                throw new ArgumentNullException(nameof(resolver));
            }

            this._resolver = resolver;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // The lists are filled before the views exist, so bindings see choices as soon as the
            // A view appears.
            this.AComparators = ComparatorItems.Fetch();
            this.BComparators = ComparatorItems.Fetch();
            this.Relationships = RelationshipItems.Fetch();
            this.VariableAView = this._resolver.Resolve<VariableViewModel>();
            // A is added to Items before DoRefresh runs. DoRefresh needs VariableAView to be
            // non-null, so it must come after this line.
            this.Items.Add(this.VariableAView);

            this.DoRefresh();
        }

        protected override void OnModelChanged(WordConditionInfo oldModel, WordConditionInfo newModel)
        {
            base.OnModelChanged(oldModel, newModel);

            // Before initialization nothing is done here, because OnInitialize performs the first
            // refresh. After it, the B view built for the old model is closed before DoRefresh
            // rebuilds from the new one.
            if (this.IsInitialized)
            {
                this.DeactivateItem(this.VariableBView, true);
                this.DoRefresh();
            }
        }

        protected override void ModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only Relationship changes are handled here. Edits to other model properties do not
            // refresh DescriptionA or Description.
            if (e.PropertyName == WordConditionInfo.RelationshipProperty.Name)
            {
                this.OnRelationshipChanged();
            }
        }

        private void DoRefresh()
        {
            this.VariableAView.Model = this.Model.VariableA;

            this.DescriptionA = VariableHelper.GetDescription(
                this.Model.VariableA, this.Model.DeviceService, this.Model.AddressLabelService);
            this.OnRelationshipChanged();
            // Each refresh resolves a new WordConditionDescription and initializes it from the
            // current model instead of updating the old one.
            this.Description = this._resolver.Resolve<WordConditionDescription>().Initialize(this.Model);
        }

        private void OnRelationshipChanged()
        {
            // None closes and drops B; AND and OR (the relations with a B, as WordConditionInfo's
            // rule has it) build a new B view; any other value keeps B unchanged.
            switch (this.Model.Relationship)
            {
                case RelationshipType.None:
                    this.DeactivateItem(this.VariableBView, true);
                    this.VariableBView = null;
                    return;
                case RelationshipType.AND:
                case RelationshipType.OR:
                    break;
                default:
                    return;
            }

            // For example, going from None to AND creates a B view bound to VariableB. Going from
            // AND to OR rebuilds B again, and going from OR to None closes it and sets the
            // property to null.
            var variableBView = this._resolver.Resolve<VariableViewModel>();
            variableBView.Model = this.Model.VariableB;
            // The new view gets its model before the old one is closed and the new one is
            // activated. The property is assigned last, so bindings switch only to a fully
            // prepared view.
            this.DeactivateItem(this.VariableBView, true);
            this.ActivateItem(variableBView);

            this.VariableBView = variableBView;
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // Dequeue removes this frame, so the child's Locate sees only the frames that follow
            // it.
            var wordFrame = locatingContext.Dequeue<IdentityLocationFrame>();

            if (wordFrame == WordConditionLocationTable.VariableAView)
            {
                // The current A view is closed and replaced by a fresh one bound to VariableA
                // before the remaining context is forwarded.
                this.DeactivateItem(this.VariableAView, true);
                this.VariableAView = this._resolver.Resolve<VariableViewModel>();
                this.VariableAView.Model = this.Model.VariableA;
                this.ActivateItem(this.VariableAView);
                return this.VariableAView.Locate(locatingContext, token, errorCallback);
            }

            if (wordFrame == WordConditionLocationTable.VariableBView)
            {
                this.DeactivateItem(this.VariableBView, true);
                this.VariableBView = this._resolver.Resolve<VariableViewModel>();
                this.VariableBView.Model = this.Model.VariableB;
                this.ActivateItem(this.VariableBView);
                return this.VariableBView.Locate(locatingContext, token, errorCallback);
            }

            // Unrecognized frames end at once with a completed task and no error callback.
            return TaskExtensions.FromResult();
        }
    }
}

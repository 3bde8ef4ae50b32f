/*
 * Keeps one status of a graph as a CSLA child object, held in a GraphStatusCollection whose own
 * parent is a GraphInfo. A private business rule derives the read-only flags IsVector and
 * IsAllPictures from the Graphicses collection. OnChildChanged reruns that rule only when
 * Graphicses itself changes, then raises change notices and the PropertyChanged callback, and
 * raises LayoutUpdated after every child change. Instances come only through the data portal:
 * CreateAsChild sets the icon key, FetchAsChild loads from a DTO and upgrades older DTOs first,
 * and Save writes version and name before the base class writes the rest. The explicit
 * status-vector interface members expose the owning GraphInfo and a cached projection of the
 * graphics into visuals.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ContinuousLinq;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Components;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Graphic;
using FenviDor.Utility;
using ICSharpCode.Core;

namespace FenviDor.HMI
{
    [Serializable]
    public class GraphStatusInfo : RootGraphicContainerBase<GraphStatusInfo>, IObservableStatusVectorGraphic
    {
        /// <summary>
        /// Built by Position on first access and reused after that; it is not serialized, so a
        /// deserialized copy builds a new one.
        /// </summary>
        [NonSerialized, NotUndoable] private GraphStatusGraphicsPosition _graphStatusGraphicsPosition;
        /// <summary>
        /// Backing delegate for LayoutUpdated; it is excluded from serialization and from CSLA
        /// undo, so subscribers are neither persisted nor restored by an undo.
        /// </summary>
        [NonSerialized, NotUndoable] private EventHandler _layoutUpdated;

        /// <summary>
        /// Filled by GetObservableGraphics on its first call and returned as is on every later
        /// call.
        /// </summary>
        [NonSerialized, NotUndoable]
        private ReadOnlyContinuousCollection<IVisual> _continuousGraphics;

        public override GraphicType GraphicType
        {
            get { return GraphicTypes.GraphStatus; }
        }

        #region Property

        public static readonly PropertyInfo<String> NameProperty = RegisterProperty<string>(c => c.Name);

        public string Name
        {
            get { return GetProperty(NameProperty); }
            private set { SetProperty(NameProperty, value); }
        }

        /// <summary>
        /// Walks from Parent to the collection and from there to its Parent; it throws
        /// InvalidOperationException when either link is missing or of another type, so it never
        /// returns null.
        /// </summary>
        [NotNull]
        public GraphInfo GraphInfo
        {
            get
            {
                GraphInfo parent = null;
                var graphStatusCollection = Parent as GraphStatusCollection;
                if (graphStatusCollection != null)
                {
                    parent = graphStatusCollection.Parent as GraphInfo;
                }
                if (parent == null)
                {
                    throw new InvalidOperationException("GraphInfo");
                }
                return parent;
            }
        }

        /// <summary>
        /// Computed from the owning collection on each read, giving -1 while detached; since
        /// nothing stores it, UpdateIndexAndName raises its change notice by hand.
        /// </summary>
        public int Index
        {
            get
            {
                var index = -1;
                var graphStatusCollection = Parent as GraphStatusCollection;
                if (graphStatusCollection != null)
                {
                    index = graphStatusCollection.IndexOf(this);
                }
                return index;
            }
        }

        /// <summary>
        /// IsVector and IsAllPictures have no setters; GraphicsRule sets their values only through
        /// its out values.
        /// </summary>
        public static readonly PropertyInfo<bool> IsVectorProperty = RegisterProperty<bool>(c => c.IsVector);

        public bool IsVector
        {
            get { return GetProperty(IsVectorProperty); }
        }

        public static readonly PropertyInfo<bool> IsAllPicturesProperty =
            RegisterProperty<bool>(c => c.IsAllPictures);

        public bool IsAllPictures
        {
            get { return GetProperty(IsAllPicturesProperty); }
        }

        /// <summary>
        /// True when at least one graphic lets its line or its fill be changed.
        /// </summary>
        public bool CanChangeColor
        {
            get { return CanChangeBorderColor || CanChangeFillColor; }
        }

        /// <summary>
        /// Graphics that are not IGraphicsDashStylable, or that have no DashStyle, count as not
        /// changeable, so an empty collection yields false.
        /// </summary>
        public bool CanChangeBorderColor
        {
            get
            {
                return Graphicses.Select(graphics => graphics as IGraphicsDashStylable)
                    .Any(dashStylable => dashStylable != null && dashStylable.DashStyle != null
                                         && dashStylable.DashStyle.LineCanChanged);
            }
        }

        public bool CanChangeFillColor
        {
            get
            {
                return Graphicses.Select(graphics => graphics as IGraphicsFillable)
                    .Any(fillable => fillable != null && fillable.Fill != null && fillable.Fill.FillCanChanged);
            }
        }

        #endregion Property

        public override IEditableGraphicsPosition Position
        {
            get { return _graphStatusGraphicsPosition ?? (_graphStatusGraphicsPosition = new GraphStatusGraphicsPosition(this)); }
        }

        public override Type ViewType
        {
            get { return typeof (GraphStatusCanvas); }
        }

        #region BusinessRules

        /// <summary>
        /// Derives both flags from Graphicses. Worked cases: two StaticPictureInfo items give
        /// IsVector false and IsAllPictures true; a picture plus any other graphic gives true and
        /// false; an empty collection gives true and false; a null collection gives true for both.
        /// </summary>
        private class GraphicsRule : BusinessRule
        {
            public GraphicsRule()
                : base(GraphicsesProperty)
            {
                // Registers Graphicses as an input only when the base constructor left no input
                // list, so that Execute can read it from InputPropertyValues.
                if (InputProperties == null)
                {
                    InputProperties = new List<IPropertyInfo> {GraphicsesProperty};
                }
                // Declares the two flags as the properties this rule affects, matching the out
                // values written in Execute.
                AffectedProperties.Add(IsVectorProperty);
                AffectedProperties.Add(IsAllPicturesProperty);
            }

            protected override void Execute(RuleContext context)
            {
                // The cast yields null for any other value type, and both helpers treat null as
                // the case where both flags are true.
                var graphics = context.InputPropertyValues[GraphicsesProperty] as GraphicsCollection;

                context.AddOutValue(IsVectorProperty, IsVector(graphics));
                context.AddOutValue(IsAllPicturesProperty, IsAllPictures(graphics));
            }

            private static bool IsVector(ICollection<IGraphic> graphics)
            {
                return graphics == null || graphics.Count == 0 ||
                       graphics.Any(
                           t =>
                               !(t is StaticPictureInfo));
            }

            private static bool IsAllPictures(ICollection<IGraphic> graphics)
            {
                return graphics == null || (graphics.Count > 0 && graphics.All(t => t is StaticPictureInfo));
            }
        }

        /// <summary>
        /// Base rules are added first, then the rule that fills the derived flags.
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            BusinessRules.AddRule(new GraphicsRule());
        }

        #endregion BusinessRules

        #region Event Handler

        public event EventHandler LayoutUpdated
        {
            add { _layoutUpdated += value; }
            remove { _layoutUpdated -= value; }
        }

        /// <summary>
        /// Sends this object as sender with empty args; does nothing when no handler is attached.
        /// </summary>
        public void OnLayoutUpdated()
        {
            if (_layoutUpdated != null)
            {
                _layoutUpdated(this, new EventArgs());
            }
        }

        /// <summary>
        /// Only a change to the Graphicses collection itself reruns the rule and raises the flag
        /// notices; LayoutUpdated is raised for every child change, including ones that touch no
        /// flag.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            if (e.ChildObject != null && e.ChildObject == Graphicses)
            {
                // The flags are recomputed before the notices go out, so listeners already read
                // the new values.
                BusinessRules.CheckRules(GraphicsesProperty);

                OnPropertyChanged(IsVectorProperty);
                OnPropertyChanged(IsAllPicturesProperty);

                if (PropertyChanged != null)
                {
                    PropertyChanged();
                }
            }
            OnLayoutUpdated();
        }

        /// <summary>
        /// A single parameterless callback invoked after the graphics change; assigning it replaces
        /// any earlier callback.
        /// </summary>
        public System.Action PropertyChanged { get; set; }

        #endregion Event Handler

        /// <summary>
        /// The name is the localized status text followed by the index, so with a resource text S
        /// and index 2 it becomes S2. The index itself is not stored.
        /// </summary>
        public void UpdateIndexAndName(int index)
        {
            Name = StringParser.Parse("${res:FenviDor.HMI.GraphStatusCollection_Status}") + index;
            OnPropertyChanged("Index");
        }

        #region Factory

        /// <summary>
        /// Private, so callers must go through CreateAsChild or FetchAsChild and the data portal.
        /// </summary>
        private GraphStatusInfo()
        {
        }

        /// <summary>
        /// Invoked by the data portal through FetchChild. The name is loaded with property checks
        /// bypassed, then the DTO is upgraded, the base class loads the rest, and the rule runs to
        /// fill the flags.
        /// </summary>
        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(GraphStatusInfoDto graphStatusInfoDto)
        {
            if (graphStatusInfoDto == null)
            {
                throw new ArgumentNullException("graphStatusInfoDto");
            }
            using (BypassPropertyChecks)
            {
                Name = graphStatusInfoDto.Name;
            }

            // The DTO is upgraded in place before base.Child_Fetch reads it, so the base load only
            // ever sees version 2 or newer content.
            if (graphStatusInfoDto.Version < 2)
            {
                graphStatusInfoDto.UpdateToVersion2();
            }

            base.Child_Fetch(graphStatusInfoDto);
            // Sets a fixed icon key directly, without rule checks or change notices.
            LoadProperty(IconKeyProperty, "Icon.FenviDor.GraphLib");
            // The flags are only ever set by the rule, so without this call they would keep their
            // defaults after a fetch.
            BusinessRules.CheckRules(GraphicsesProperty);
        }

        public static GraphStatusInfo CreateAsChild()
        {
            return DataPortal.CreateChild<GraphStatusInfo>();
        }

        /// <summary>
        /// The icon key is set before the base creation logic runs.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                IconKey = "Icon.FenviDor.GraphLib";
            }
            base.Child_Create();
        }

        public static GraphStatusInfo FetchAsChild(GraphStatusInfoDto graphStatusInfoDto)
        {
            return DataPortal.FetchChild<GraphStatusInfo>(graphStatusInfoDto);
        }

        /// <summary>
        /// Serializes the DTO produced by SaveTo into the given stream.
        /// </summary>
        protected override void SaveToStream(Stream stream)
        {
            DataContractSerializerHelper.SaveDto(SaveTo(), stream);
        }

        private GraphStatusInfoDto SaveTo()
        {
            var graphStatusInfoDto = new GraphStatusInfoDto();
            Save(graphStatusInfoDto);
            return graphStatusInfoDto;
        }

        /// <summary>
        /// Writes version 3 and the name, then lets the base class write the rest; reading this DTO
        /// back triggers no upgrade, because its version is at least 2.
        /// </summary>
        public void Save(GraphStatusInfoDto graphStatusInfoDto)
        {
            if (graphStatusInfoDto == null)
            {
                throw new ArgumentNullException("graphStatusInfoDto");
            }

            graphStatusInfoDto.Version = 3;
            graphStatusInfoDto.Name = Name;
            base.Save(graphStatusInfoDto);
        }

        #endregion Factory

        #region IStatusVectorGraphic Implementation

        /// <summary>
        /// Both Parent members resolve to the owning GraphInfo, so they throw while the status is
        /// detached.
        /// </summary>
        IVectorGraphic IStatusVectorGraphic.Parent
        {
            get { return GetVectorGraphicParent(); }
        }

        IObservableVectorGraphic IObservableStatusVectorGraphic.Parent
        {
            get { return GetVectorGraphicParent(); }
        }

        IEnumerable<IVisual> IStatusVectorGraphic.Graphics
        {
            get { return GetObservableGraphics(); }
        }

        ReadOnlyContinuousCollection<IVisual> IObservableStatusVectorGraphic.Graphics
        {
            get { return GetObservableGraphics(); }
        }

        /// <summary>
        /// Throws when Graphicses is null. The first call builds a ContinuousLinq projection that
        /// maps each graphic to a visual through the IVisualFactory resolved from IoC and follows
        /// changes of the source collection; that projection is then cached.
        /// </summary>
        private ReadOnlyContinuousCollection<IVisual> GetObservableGraphics()
        {
            if (Graphicses == null)
            {
                throw new InvalidOperationException("Graphics can not be null.");
            }

            return _continuousGraphics ??
                   (_continuousGraphics =
                       Graphicses.Select(
                           t => IoC.Resolve<IVisualFactory>().GetVisual(t)));
        }

        private IObservableVectorGraphic GetVectorGraphicParent()
        {
            var parent = GraphInfo;
            if (parent == null)
            {
                throw new InvalidOperationException("Parent is null.");
            }
            return parent;
        }

        #endregion IStatusVectorGraphic Implementation
    }
}

/*
 * Models one graph in the library, backed by an .fsvg file. Child_Fetch reads the file into a DTO,
 * and LoadFromDto copies it into Csla properties and an ordered status collection. Save goes the
 * other way through SaveTo, which also creates thumbnails. Edits to a loaded status flip IsChanged
 * through a callback wired at load time, and changing Width or Height makes every status lay
 * itself out again. GraphConfigDir is not stored in the file; it must be set by the caller before
 * renaming or saving.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Csla;
using Csla.Core;
using ContinuousLinq;
using FenviDor.Hmi.Graphic;
using FenviDor.Model;
using FenviDor.Utility;
using ICSharpCode.Core;

namespace FenviDor.HMI
{
    [Serializable]
    public class GraphInfo :
    XmlFileModelBase<GraphInfo>,
    IObservableVectorGraphic
    {
        public static readonly PropertyInfo<Guid> IdProperty = RegisterProperty<Guid>(c => c.Id);

        public static readonly PropertyInfo<string> NameProperty = RegisterProperty<string>(c => c.Name);

        /// <summary>
        /// Registered as a child relationship, so Csla handles the status collection as a child
        /// object of this graph.
        /// </summary>
        public static readonly PropertyInfo<GraphStatusCollection> GraphStatusesProperty =
            RegisterProperty<GraphStatusCollection>(c => c.GraphStatuses, RelationshipTypes.Child);

        public static readonly PropertyInfo<double> WidthProperty = RegisterProperty<double>(c => c.Width);

        public static readonly PropertyInfo<double> HeightProperty = RegisterProperty<double>(c => c.Height);

        public static readonly PropertyInfo<bool> IsChangedProperty = RegisterProperty<bool>(c => c.IsChanged);

        /// <summary>
        /// Marked not serialized and not undoable. After a copy the field is null, and the
        /// IObservableVectorGraphic.Statuses getter rebuilds it on first use.
        /// </summary>
        [NonSerialized, NotUndoable]
        private ReadOnlyContinuousCollection<IObservableStatusVectorGraphic> _continuousStatuses;

        public Guid Id
        {
            get { return GetProperty(IdProperty); }
            set { SetProperty(IdProperty, value); }
        }

        public string Name
        {
            get { return GetProperty(NameProperty); }
            set { SetProperty(NameProperty, value); }
        }

        public GraphStatusCollection GraphStatuses
        {
            get { return GetProperty(GraphStatusesProperty); }
            private set { SetProperty(GraphStatusesProperty, value); }
        }

        public double Width
        {
            get { return GetProperty(WidthProperty); }
            set { SetProperty(WidthProperty, value); }
        }

        public double Height
        {
            get { return GetProperty(HeightProperty); }
            set { SetProperty(HeightProperty, value); }
        }

        public bool IsChanged
        {
            get { return GetProperty(IsChangedProperty); }
            set { SetProperty(IsChangedProperty, value); }
        }

        /// <summary>
        /// With no statuses, IsVector is true and CanChangeColor is false, because All holds on an
        /// empty sequence and Any does not.
        /// </summary>
        public bool IsVector
        {
            get { return GraphStatuses.All(t => t.IsVector); }
        }

        public bool CanChangeColor
        {
            get { return GraphStatuses.Any(item => item.CanChangeColor); }
        }

        /// <summary>
        /// A plain property, not registered with Csla and not written by SaveTo. GraphCollection
        /// sets it after a fetch.
        /// </summary>
        public string GraphConfigDir { get; set; }

        public GraphCategoryType GraphCategoryType { get; set; }

        /// <summary>
        /// Example: newName "Pump" with GraphConfigDir "D:\P\HMI\Lib\Graphics" targets
        /// "D:\P\HMI\Lib\Graphics\Pump.fsvg". If that string exactly equals the current FileName,
        /// nothing changes and false is returned. Otherwise the name is set, the file is moved and
        /// rewritten, and true is returned.
        /// </summary>
        public bool RenameGraph(string newName)
        {
            bool isSuccess = false;
            var fileName = newName + GraphLibraryPaths.GraphFileExtension;
            var newFileName = Path.Combine(GraphConfigDir, fileName);
            if (FileName != newFileName)
            {
                Name = newName;
                // The file moves from the old FileName before FileName takes the new path.
                File.Move(FileName, newFileName);
                FileName = newFileName;

                // Rewrites the moved file so its stored Name matches the new one. Through SaveTo,
                // this also creates thumbnails under the new name.
                Save(newFileName);
                isSuccess = true;
            }
            return isSuccess;
        }

        /// <summary>
        /// Removes the backing file, and returns the constant -1 whenever the delete does not
        /// throw.
        /// </summary>
        public int DeleteGraph()
        {
            File.Delete(FileName);
            return -1;
        }

        private GraphInfo()
        {
        }

        /// <summary>
        /// Runs for a new graph: it gets a fresh Id and an empty status list. BypassPropertyChecks
        /// lets the setters run without Csla's property checks during setup.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                Id = Guid.NewGuid();
                GraphStatuses = GraphStatusCollection.CreateAsChild();
            }

            base.Child_Create();
        }

        /// <summary>
        /// Throws on a null DTO. Width and Height are only copied when the DTO has a status list;
        /// otherwise they keep their current values and GraphStatuses is not set here.
        /// </summary>
        private void LoadFromDto(GraphInfoDto graphInfoDto)
        {
            if (graphInfoDto == null)
            {
                throw new ArgumentNullException("graphInfoDto");
            }

            using (BypassPropertyChecks)
            {
                Id = graphInfoDto.Id;
                Name = graphInfoDto.Name;
                if (graphInfoDto.GraphStatuses != null)
                {
                    GraphStatuses = GraphStatusCollection.FetchAsChild(graphInfoDto.GraphStatuses);
                    // Gives each status loaded here the callback that flips IsChanged.
                    GraphStatuses.InitialPropertyChangedEvent(GraphStatusPropertyChanged);
                    // Files older than version 1 are upgraded in the DTO before Width and Height
                    // are read from it.
                    if (graphInfoDto.Version < 1)
                    {
                        graphInfoDto.UpdateToVersion1();
                    }
                    Width = graphInfoDto.Width;
                    Height = graphInfoDto.Height;
                }
            }
        }

        [Obfuscation]
        protected override void Child_Fetch(string fileName)
        {
            base.Child_Fetch(fileName);

            var graphInfoDto = DataContractSerializerHelper.LoadDto<GraphInfoDto>(fileName);
            LoadFromDto(graphInfoDto);
        }

        protected override void Save(string fileName)
        {
            var graphInfoDto = SaveTo();
            DataContractSerializerHelper.SaveDto(graphInfoDto, fileName);
        }

        /// <summary>
        /// Always writes Version 1, which passes the version check in LoadFromDto on the next load.
        /// Status DTOs go into a list sized to the current count. Every save also runs thumbnail
        /// creation with Name and GraphConfigDir.
        /// </summary>
        private GraphInfoDto SaveTo()
        {
            var graphInfoDto = new GraphInfoDto
            {
                Id = Id,
                Name = Name,
                Version = 1,
                Width = Width,
                Height = Height
            };
            if (GraphStatuses != null)
            {
                if (graphInfoDto.GraphStatuses == null)
                {
                    graphInfoDto.GraphStatuses = new List<GraphStatusInfoDto>(GraphStatuses.Count);
                }
                GraphStatuses.Save(graphInfoDto.GraphStatuses);
            }
            GraphCategory.CreateAndInsertThumbnails(Name, GraphConfigDir, this);

            return graphInfoDto;
        }

        /// <summary>
        /// Copies only the statuses. The current list is cleared and refilled in order with clones
        /// of the other graph's statuses, and each Add renumbers through
        /// GraphStatusCollection.InsertItem. Id, Name, Width and Height stay unchanged.
        /// </summary>
        public void Replace(GraphInfo graphInfo)
        {
            if (graphInfo == null)
            {
                throw new ArgumentNullException("graphInfo");    
            }
            GraphStatuses.Clear();
            for (int i = 0; i < graphInfo.GraphStatuses.Count; i++)
            {
                GraphStatuses.Add(graphInfo.GraphStatuses[i].Clone());
            }
        }

        public void ReplaceAndSave(GraphInfo graphInfo)
        {
            Replace(graphInfo);

            Save(FileName);
        }

        /// <summary>
        /// Toggling, rather than setting true, means every status change alters the value, so each
        /// change raises a property change notification.
        /// </summary>
        public void GraphStatusPropertyChanged()
        {
            IsChanged = !IsChanged;
        }

        IEnumerable<IStatusVectorGraphic> IVectorGraphic.Statuses
        {
            get { return GraphStatuses; }
        }

        /// <summary>
        /// Built once and then cached: a ContinuousLinq projection of GraphStatuses that follows
        /// later adds and removes. Reading it while GraphStatuses is null throws
        /// InvalidOperationException.
        /// </summary>
        ReadOnlyContinuousCollection<IObservableStatusVectorGraphic> IObservableVectorGraphic.Statuses
        {
            get
            {
                if (GraphStatuses == null)
                {
                    throw new InvalidOperationException("GraphStatuses can not be null.");
                }
                return _continuousStatuses ?? (_continuousStatuses = GraphStatuses.Select(t => t as IObservableStatusVectorGraphic));
            }
        }

        /// <summary>
        /// After the base notification, a Width or Height change makes each status update its
        /// layout. Other properties only go to the base.
        /// </summary>
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            base.PropertyHasChanged(property);
            if (property == WidthProperty || property == HeightProperty)
            {
                foreach (var graphStatusInfo in GraphStatuses)
                {
                    graphStatusInfo.OnLayoutUpdated();
                }
            }
        }
    }
}

/*
 * Holds the graphic chosen for a switch part: whether a graphic is used, its library id, its size,
 * a status index, and one GraphStateInfo per status of that graphic. Instances come only from
 * CreateAsChild or FetchAsChild and are written back through Save, with Child_Fetch upgrading
 * older DTO versions first. Business rules validate UseGraph and Id only while the object is
 * referenced, and reference changes re-run the Id rule. ChangeGallery copies a library graphic's
 * statuses and raises GalleryChanged, which GraphPropertyGalleryChangedEventManager relays to weak
 * listeners.
 */
namespace FenviDor.Components.Parts.SwitchPart
{
	using System;
	using System.Collections.Generic;
	using System.Windows;
	using Torvoto.Annotations;
	using FenviDor.Hmi.Components.Parts.SwitchPart.GraphProperty;
	using FenviDor.Hmi.Graphic;
	using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
	using FenviDor.Hmi.Project;
	using FenviDor.Hmi.Reference;
	using FenviDor.Model;
	using FenviDor.Reference;
	using FenviDor.Services.Fs;
	using Csla;
	using Csla.Core;
	using Csla.Rules;
	using Csla.Rules.CommonRules;
	using Reversible;

	/// <summary>
	/// 图形框属性设置数据模型
	/// </summary>
	[Serializable]
	public class GraphPropertyInfo : XmlModelBase<GraphPropertyInfo>, IGraphPropertyGalleryChanged, IGraphPropertyModel
	{
		#region Properties and fields

		#region StatusIndex

		/// <summary>
		/// StatusIndex 属性。
		/// </summary>
		public static readonly PropertyInfo<int> StatusIndexProperty = RegisterProperty<int>(c => c.StatusIndex);

		/// <summary>
		/// Gets or sets the StatusIndex.
		/// </summary>
		/// <value>The StatusIndex.</value>
		public int StatusIndex
		{
			get { return GetProperty(StatusIndexProperty); }
			set { SetProperty(StatusIndexProperty, value); }
		}

		#endregion StatusIndex

		#region UseGraph

		/// <summary>
		/// UseGraph 属性。
		/// </summary>
		public static readonly PropertyInfo<bool> UseGraphProperty = RegisterProperty<bool>(c => c.UseGraph);

		/// <summary>
		/// Gets or sets the UseGraph.
		/// </summary>
		/// <value>The UseGraph.</value>
		public bool UseGraph
		{
			get { return GetProperty(UseGraphProperty); }
			set { SetProperty(UseGraphProperty, value); }
		}

		#endregion UseGraph

		#region Id

		/// <summary>
		/// Id 属性。
		/// </summary>
		public static readonly PropertyInfo<Guid> IdProperty = RegisterProperty<Guid>(c => c.Id);

		/// <summary>
		/// 图元Id。
		/// </summary>
		public Guid Id
		{
			get { return GetProperty(IdProperty); }
			set { SetProperty(IdProperty, value); }
		}

		#endregion Id

		#region GraphStateInfos

		/// <summary>
		/// GraphStateInfos 属性。
		/// </summary>
		public static readonly PropertyInfo<GraphStateInfoCollection> GraphStateInfosProperty = RegisterProperty<GraphStateInfoCollection>(c => c.GraphStateInfos, RelationshipTypes.Child);

		/// <summary>
		/// 各个状态值的信息。
		/// </summary>
		public GraphStateInfoCollection GraphStateInfos
		{
			// Set only during creation and fetch; ChangeGallery clears and refills this same
			// collection rather than replacing it.
			get { return GetProperty(GraphStateInfosProperty); }
			private set { SetProperty(GraphStateInfosProperty, value); }
		}

		#endregion GraphStateInfos

		#region GraphWidth

		/// <summary>
		/// GraphWidth 属性。
		/// </summary>
		public static readonly PropertyInfo<double> GraphWidthProperty = RegisterProperty<double>(c => c.GraphWidth);

		/// <summary>
		/// Gets or sets the GraphWidth.
		/// </summary>
		/// <value>The GraphWidth.</value>
		public double GraphWidth
		{
			get { return GetProperty(GraphWidthProperty); }
			set { SetProperty(GraphWidthProperty, value); }
		}

		#endregion GraphWidth

		#region GraphHeight

		/// <summary>
		/// GraphHeight 属性。
		/// </summary>
		public static readonly PropertyInfo<double> GraphHeightProperty = RegisterProperty<double>(c => c.GraphHeight);

		/// <summary>
		/// Gets or sets the GraphHeight.
		/// </summary>
		/// <value>The GraphHeight.</value>
		public double GraphHeight
		{
			get { return GetProperty(GraphHeightProperty); }
			set { SetProperty(GraphHeightProperty, value); }
		}

		#endregion GraphHeight

		#region IsGraphNecessary

		///<summary>
		/// IsGraphNecessaryProperty 属性。
		/// </summary>
		public static readonly PropertyInfo<bool> IsGraphNecessaryProperty = RegisterProperty<bool>(c => c.IsGraphNecessary);

		/// <summary>
		/// Gets or sets the IsGraphNecessary.
		/// </summary>
		public bool IsGraphNecessary
		{
			// When true, the UseGraph rule requires a graphic to be chosen, and
			// IsPropertyEffective treats UseGraph as effective.
			get { return GetProperty(IsGraphNecessaryProperty); }
			set { SetProperty(IsGraphNecessaryProperty, value); }
		}

		#endregion IsGraphNecessary

		#endregion
		
		#region Constructors

		private GraphPropertyInfo()
		{
		}

		#endregion
		
		#region Methods
		
		#region Create Methods

		/// <summary>
		/// Creates the object through the CSLA data portal, which runs Child_Create.
		/// </summary>
		public static GraphPropertyInfo CreateAsChild()
		{
			return DataPortal.CreateChild<GraphPropertyInfo>();
		}

		protected override void Child_Create()
		{
			using (BypassPropertyChecks)
			{
				// Starts with an empty state collection; BypassPropertyChecks lets it be set
				// without running rules or raising change notices.
				GraphStateInfos = GraphStateInfoCollection.CreateAsChild();
			}
			base.Child_Create();
		}

		#endregion
		
		#region BusinessRules

		/// <summary>
		/// Runs all registered rules at once, unlike the reference hooks, which re-run only the Id
		/// rules.
		/// </summary>
		public void CheckRules()
		{
			BusinessRules.CheckRules();
		}

		protected override void AddBusinessRules()
		{
			base.AddBusinessRules();
			
			// Dependency makes a change to UseGraph re-run the Id rules, so turning UseGraph off
			// drops an Id error and turning it on checks the Id again.
			BusinessRules.AddRule(new Dependency(UseGraphProperty, IdProperty));

			AddIdRule();
			AddUseGraphRule();
		}

		private void AddUseGraphRule()
		{
			// 指标是否选择
			var useGraphRule = new Lambda(UseGraphProperty, t =>
				{
					GraphPropertyInfo graphPropertyInfo = t.Target as GraphPropertyInfo;
					if (graphPropertyInfo == null)
					{
						throw new ArgumentNullException("info");
					}

					// Unreferenced objects are never flagged, whatever their values.
					if (!graphPropertyInfo.IsReferenced)
					{
						return;
					}

					// Example: IsGraphNecessary true with UseGraph false gives the select-picture
					// error; with IsGraphNecessary false this rule never reports an error.
					if (graphPropertyInfo.IsGraphNecessary && !graphPropertyInfo.UseGraph)
					{
						t.AddErrorResult(StringParser.Parse("${res:GraphProperty_SelectPicture}"));
					}
				});
			BusinessRules.AddRule(useGraphRule);
		}

		private void AddIdRule()
		{
			var idRule = new Lambda(IdProperty, t =>
				{
					GraphPropertyInfo graphPropertyInfo = t.Target as GraphPropertyInfo;
					if (graphPropertyInfo == null)
					{
						throw new ArgumentNullException("info");
					}

					if (!graphPropertyInfo.IsReferenced)
					{
						return;
					}

					// With no graphic in use, the Id is not checked at all.
					if (!graphPropertyInfo.UseGraph)
					{
						return;
					}
					// 图元Id是否为空
					if (graphPropertyInfo.Id == Guid.Empty)
					{
						t.AddErrorResult(GraphPropertyChecker.GetGraphIsRequiredMessage());
					}
					// 图元Id对应的图元是否存在
					else if (!graphPropertyInfo.ProjectContext.Services.ProjectGraphLibraryService.Exists(graphPropertyInfo.Id))
					{
						t.AddErrorResult(IdProperty, GraphPropertyChecker.GetGraphNotExistsMessage());
					}
				});
			BusinessRules.AddRule(idRule);
		}

		#endregion
		
		#region Reference

		protected override void OnReferenced(IHmiProject projectContext)
		{
			base.OnReferenced(projectContext);

			// The Id rule reads IsReferenced and the project context, so it is re-run after the
			// base call. On reference it validates the Id against the project's graph library; on
			// unreference it returns early and its earlier error is dropped.
			BusinessRules.CheckRules(IdProperty);
		}

		protected override void OnUnReferenced()
		{
			base.OnUnReferenced();

			BusinessRules.CheckRules(IdProperty);
		}

		protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
		{
			base.InitializeReferenceRelations(referenceRelations);
			// Registers Id, paired with UseGraph, as a reference of type GraphicsLib.
			referenceRelations.Add(new ReferenceRelationInfo(IdProperty, UseGraphProperty, ReferenceTypes.GraphicsLib));
		}

		#endregion Reference

		public override bool IsPropertyEffective(IPropertyInfo property)
		{
			// Id counts only while UseGraph is true, and UseGraph counts only while
			// IsGraphNecessary is true; all other properties defer to the base.
			if (property == IdProperty)
			{
				return UseGraph;
			}

			if (property == UseGraphProperty)
			{
				return IsGraphNecessary;
			}

			return base.IsPropertyEffective(property);
		}
		
		#region Gallery

		public void ChangeGallery(IVectorGraphic sourceGraphic)
		{
			// 建立编辑
			if (Transaction.Current != null)
			{
				// The edit recorded before the change and the one recorded after it bracket the
				// property edits, so on each undo or redo one of the pair raises GalleryChanged.
				Transaction.Current.AddEdit(new ChangeGalleryEdit(this, true));
			}

			Id = sourceGraphic.Id;
			// Previous states are discarded. The result holds one GraphStateInfo per status of the
			// source graphic, in the order Statuses yields them, so a graphic with no statuses
			// leaves the collection empty.
			GraphStateInfos.Clear();
			foreach (IStatusVectorGraphic statusGraphic in sourceGraphic.Statuses)
			{
				GraphStateInfos.Add(GraphStateInfo.CreateAsChild(statusGraphic));
			}
			OnGalleryChanged();

			// 建立编辑
			if (Transaction.Current != null)
			{
				Transaction.Current.AddEdit(new ChangeGalleryEdit(this, false));
			}
		}

		/// <summary>
		/// Handlers are excluded from serialization and from CSLA undo snapshots.
		/// </summary>
		[NonSerialized]
		[NotUndoable]
		private EventHandler _galleryChanged;

		public event EventHandler GalleryChanged
		{
			add { _galleryChanged += value; }
			remove { _galleryChanged -= value; }
		}

		private void OnGalleryChanged()
		{
			if (_galleryChanged != null)
			{
				_galleryChanged(this, new EventArgs());
			}
		}

		#endregion

		#region DataPortal

		/// <summary>
		/// Fetches through the data portal, which passes the DTO on to Child_Fetch.
		/// </summary>
		public static GraphPropertyInfo FetchAsChild(GraphPropertyInfoDto graphPropertyInfoDto)
		{
			return DataPortal.FetchChild<GraphPropertyInfo>(graphPropertyInfoDto);
		}

		[System.Reflection.Obfuscation]
		[UsedImplicitly]
		private void Child_Fetch(GraphPropertyInfoDto graphPropertyInfoDto)
		{
			if (graphPropertyInfoDto == null)
			{
				throw new ArgumentNullException("graphPropertyInfoDto");
			}

			// Upgrades old DTOs in place before reading them. Version 0 gets StatusIndex 0 and
			// becomes version 1, and any version below 2 gets IsGraphNecessary false. Example: a
			// version-0 DTO loads with StatusIndex 0 and IsGraphNecessary false, while a version-2
			// DTO keeps both stored values.
			if (graphPropertyInfoDto.Version < 1)
			{
				graphPropertyInfoDto.StatusIndex = 0;
				graphPropertyInfoDto.Version = 1;
			}

			if (graphPropertyInfoDto.Version < 2)
			{
				graphPropertyInfoDto.IsGraphNecessary = false;
			}

			using (BypassPropertyChecks)
			{
				UseGraph = graphPropertyInfoDto.UseGraph;
				Id = graphPropertyInfoDto.Id;
				// If the DTO has no state list, an empty collection is created here, so
				// GraphStateInfos is never null after a fetch.
				if (graphPropertyInfoDto.GraphStateInfos != null)
				{
					GraphStateInfos = GraphStateInfoCollection.FetchAsChild(graphPropertyInfoDto.GraphStateInfos);
				}
				else
				{
					GraphStateInfos = GraphStateInfoCollection.CreateAsChild();
				}
				GraphWidth = graphPropertyInfoDto.GraphWidth;
				GraphHeight = graphPropertyInfoDto.GraphHeight;
				StatusIndex = graphPropertyInfoDto.StatusIndex;
				IsGraphNecessary = graphPropertyInfoDto.IsGraphNecessary;
			}
		}

		public void Save(GraphPropertyInfoDto graphPropertyInfoDto)
		{
			if (graphPropertyInfoDto == null)
			{
				throw new ArgumentNullException("graphPropertyInfoDto");
			}

			graphPropertyInfoDto.UseGraph = UseGraph;
			graphPropertyInfoDto.Id = Id;
			// A null state collection leaves the DTO's list untouched. A missing DTO list is
			// created with capacity for the current states before they are saved into it.
			if (GraphStateInfos != null)
			{
				if (graphPropertyInfoDto.GraphStateInfos == null)
				{
					graphPropertyInfoDto.GraphStateInfos = new List<GraphStateInfoDto>(GraphStateInfos.Count);
				}
				GraphStateInfos.Save(graphPropertyInfoDto.GraphStateInfos);
			}
			graphPropertyInfoDto.GraphWidth = GraphWidth;
			graphPropertyInfoDto.GraphHeight = GraphHeight;
			graphPropertyInfoDto.StatusIndex = StatusIndex;
			graphPropertyInfoDto.IsGraphNecessary = IsGraphNecessary;

			// Always writes version 2, so a later fetch of this DTO skips both upgrade steps.
			graphPropertyInfoDto.Version = 2;
		}
		#endregion

		#endregion Methods
		
		#region Nested Classes
		private class ChangeGalleryEdit : Edit
		{
			private readonly GraphPropertyInfo _graphPropertyInfo;
			private bool _excuted;

			public ChangeGalleryEdit(GraphPropertyInfo graphPropertyInfo, bool excuted)
			{
				_graphPropertyInfo = graphPropertyInfo;
				_excuted = excuted;
			}

			/// <summary>
			/// Raises GalleryChanged only when _excuted is true, then flips the flag. The
			/// before-edit, created true, therefore raises on its first reversal, and the
			/// after-edit, created false, raises on its second; every later reversal alternates.
			/// </summary>
			public override Edit Reverse()
			{
				if (_excuted)
				{
					_graphPropertyInfo.OnGalleryChanged();
				}

				_excuted = !_excuted;

				return this;
			}
		}
		#endregion
	}

	/// <summary>
	/// 用于监控图形框对象图库修改的事件管理器。
	/// </summary>
	public class GraphPropertyGalleryChangedEventManager : WeakEventManager
	{
		#region AddListener

		/// <summary>
		/// 注册一个将会监听source处的GalleryChanged事件的监听器对象。
		/// 当该事件触发时，listener的ReceiveWeakEvent方法将被调用。
		/// </summary>
		/// <param name="source">要监管的事件源。</param>
		/// <param name="listener">当事件触发的时候、要接受通知的监听器对象。</param>
		public static void AddListener(IGraphPropertyGalleryChanged source,
			IWeakEventListener listener)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}

			if (listener == null)
			{
				throw new ArgumentNullException("listener");
			}

			// WeakEventManager holds listeners weakly, so registering here does not keep the
			// listener alive.
			CurrentManager.ProtectedAddListener(source, listener);
		}

		#endregion

		#region RemoveListener

		/// <summary>
		/// 取消一个监听器接受事件的通知。
		/// </summary>
		/// <param name="source">要取消监管的事件源。</param>
		/// <param name="listener">不再监管事件的监听器对象。</param>
		public static void RemoveListener(IGraphPropertyGalleryChanged source,
			IWeakEventListener listener)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}

			if (listener == null)
			{
				throw new ArgumentNullException("listener");
			}

			CurrentManager.ProtectedRemoveListener(source, listener);
		}

		#endregion

		#region CurrentManager

		private static GraphPropertyGalleryChangedEventManager CurrentManager
		{
			get
			{
				// Lazily creates the single manager for this type and registers it with
				// WeakEventManager, so later calls get the same instance.
				var manager = (GraphPropertyGalleryChangedEventManager)
					GetCurrentManager(typeof(GraphPropertyGalleryChangedEventManager));

				if (manager == null)
				{
					manager = new GraphPropertyGalleryChangedEventManager();
					SetCurrentManager(typeof(GraphPropertyGalleryChangedEventManager), manager);
				}

				return manager;
			}
		}

		#endregion

		#region StartListening

		/// <summary>
		/// 当子类被重写时，创建当前托管类型与事件处理方法之间的关联。
		/// </summary>
		protected override void StartListening(object source)
		{
			var graphPropertyGalleryChanged = source as IGraphPropertyGalleryChanged;

			// A source that does not implement IGraphPropertyGalleryChanged is rejected with an
			// ArgumentNullException named gallery.
			if (!(source is IGraphPropertyGalleryChanged))
			{
				throw new ArgumentNullException("gallery");
			}

			// DeliverEvent forwards each GalleryChanged to the listeners registered for this
			// source.
			graphPropertyGalleryChanged.GalleryChanged += DeliverEvent;
		}

		#endregion

		#region StopListening

		/// <summary>
		/// 当子类被重写时，移除当前托管类型与事件处理方法之间的关联。
		/// </summary>
		protected override void StopListening(object source)
		{
			var graphPropertyGalleryChanged = source as IGraphPropertyGalleryChanged;

			if (!(source is IGraphPropertyGalleryChanged))
			{
				throw new ArgumentNullException("gallery");
			}

			// Unhooks DeliverEvent once the manager stops listening to this source.
			graphPropertyGalleryChanged.GalleryChanged -= DeliverEvent;
		}

		#endregion
	}
}

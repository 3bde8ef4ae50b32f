/*
 * Backs an editor that lets a part pick a vector graph from the project's graph gallery and adjust
 * each of the graph's statuses: border colour, fill and shadow. A thumbnail name chosen in
 * SelectedImage is resolved to a GraphInfo loaded from a .fsvg file, which becomes
 * SelectedGraphInfo. GetState turns a status index into a GraphStateInfo held in
 * Model.GraphStateInfos and in a cache. The state bound as CurrentState pushes its edits back into
 * the model through its change events. While the view is open, the view model listens to its own
 * property changes, so that changing the status index or the graph re-binds CurrentState; handlers
 * are always detached from the old state before a new one is attached.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Caliburn.Micro;
using Csla.Core;
using Torvoto.Annotations;
using Torvoto.Core;
using Torvoto.Obdetor.Commons.Collections;
using Torvoto.FsDataException;
using Torvoto.Presentation.Services;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Graphic;
using FenviDor.Hmi.Models.Components.Graphicses;
using FenviDor.Hmi.Options;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using FenviDor.Project;
using FenviDor.HMI;
using FenviDor.View;

namespace FenviDor.Components.Parts.SwitchPart {
	public sealed class GraphPropertyViewModel : ScreenBase<GraphPropertyInfo> {
		/// <summary>
		/// Shell natural-order comparison, used to sort thumbnail files so that "Graph2.png" comes
		/// before "Graph10.png", where an ordinal sort would put it after.
		/// </summary>
		[DllImport("Shlwapi.dll", CharSet = CharSet.Unicode)]
		private static extern int StrCmpLogicalW(string psz1, string psz2);

		/// <summary>
		/// Convenience constructor that fills the project context, graph library service and
		/// project options from the current project and service locator, then forwards to the full
		/// constructor.
		/// </summary>
		public GraphPropertyViewModel(GraphPropertyInfo model, object view = null, bool isGraphNecessary = false,
			string defaultGraphCategory = null)
			: this(model, FsProjectService.CurrentProject.ProjectContext,
				Torvoto.Infrastructure.IoC.Resolve<IGraphLibraryViewService>(), HmiServices.ProjectOptions, view, defaultGraphCategory,
				isGraphNecessary) {
		}

		/// <summary>
		/// Graphs already loaded, keyed by thumbnail name, so reselecting a name does not re-read
		/// its .fsvg file.
		/// </summary>
		private readonly Dictionary<string, GraphInfo> _tempGraphInfos = new Dictionary<string, GraphInfo>();
		private readonly FenviDor.Hmi.Project.IHmiProject _projectContext;
		private readonly FenviDor.HMI.IGraphLibraryViewService _graphLibraryViewService;
		private readonly FenviDor.Hmi.Options.IProjectOptions _projectOptions;
		private object _view;
		private readonly string _defaultGraphCategory;
		/// <summary>
		/// Set only by InitDefaultGraph when an initializer exists for the key; while it is empty,
		/// SetAsDefaultGraphVisibility stays Collapsed.
		/// </summary>
		private string _associatedComponentKey;
		/// <summary>
		/// Status states keyed by graph id followed directly by the status index (for example
		/// "&lt;id&gt;3" for status 3), shared by GetState and the rebinding code.
		/// </summary>
		private readonly Dictionary<string, GraphStateInfo> _statusStateInfosCache = new Dictionary<string, GraphStateInfo>();
		/// <summary>
		/// Holds the project directory combined with HMI\Lib\Graphics; it is assigned only at the
		/// end of the constructor, so code run earlier falls back to building the same path itself.
		/// </summary>
		private readonly string _projectGraphRelativePath;
		private Visibility _graphHeightAndWidthVisibility = Visibility.Collapsed;
		private Visibility _graphHeightVisibility;
		private Visibility _graphWidthVisibililty;
		private int _maxGraphHeight;
		private int _maxGraphWidth;
		private Visibility _statusDescriptionVisibility = Visibility.Hidden;
		private FenviDor.HMI.GraphInfo _selectedGraphInfo;
		private int _currentStateIndex;
		private GraphStateInfo _currentState;

		public GraphPropertyViewModel(GraphPropertyInfo model, [NotNull] IHmiProject projectContext, [NotNull] IGraphLibraryViewService graphLibraryViewService, [NotNull] IProjectOptions projectOptions, object view = null, string defaultGraphCategory = null, bool isGraphNecessary = false) {
			_projectContext = projectContext ?? throw new ArgumentNullException(nameof(projectContext));
			_graphLibraryViewService = graphLibraryViewService ?? throw new ArgumentNullException(nameof(graphLibraryViewService));
			_projectOptions = projectOptions ?? throw new ArgumentNullException(nameof(projectOptions));
			_view = view;
			_defaultGraphCategory = defaultGraphCategory;
			DisplayName = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.GraphProperty.DisplayName}");
			Model = model;
			// Upper bounds for graph size come from the values AppService returns for
			// GetCurrentDisplayX and GetCurrentDisplayY.
			MaxGraphWidth = AppService.Invoke<int>("GetCurrentDisplayX");
			MaxGraphHeight = AppService.Invoke<int>("GetCurrentDisplayY");
			// _projectGraphRelativePath is still null here, so GetGraphInfoByGuid builds the
			// gallery path from the project directory.
			SelectedGraphInfo = GetGraphInfoByGuid(model.Id);
			if (SelectedGraphInfo != null) {
				_tempGraphInfos.Add(SelectedGraphInfo.Name, SelectedGraphInfo);
			}
			Model.IsGraphNecessary = isGraphNecessary;
			// Thumbnails must be loaded before InitSelectedImage, which can look at their keys.
			InitThumbnails();
			InitSelectedImage();
			// Setting SelectedImage inside InitSelectedImage resets the index to 0, so the saved
			// status index is restored only afterwards.
			CurrentStateIndex = Model.StatusIndex;
			CurrentState = GetState(Model.StatusIndex);
			if (CurrentState != null) {
				CurrentState.PropertyChanged += CurrentState_PropertyChanged;
				CurrentState.ChildChanged += CurrentState_ChildChanged;
			}
			var mainDir = _projectContext.ProjectInformation.ProjectDirectory;
			_projectGraphRelativePath = Path.Combine(mainDir, @"HMI\Lib\Graphics");
			Model.CheckRules();
		}

		/// <summary>
		/// State改变（改变状态、改变颜色等）
		/// </summary>
		void CurrentState_ChildChanged(object sender, ChildChangedEventArgs e) {
			// Only fill children trigger a copy; other child changes reach the model through the
			// PropertyChanged handler instead.
			if (e.ChildObject is GraphicsFill && Model.GraphStateInfos != null && CurrentStateIndex < Model.GraphStateInfos.Count) {
				var modelState = Model.GraphStateInfos[CurrentStateIndex];
				RefreshGraphStateFill(modelState);
			}
		}

		/// <summary>
		/// Copies the edited border, shadow and fill values into the model state at position
		/// CurrentStateIndex in Model.GraphStateInfos; an index past the end of that list skips the
		/// copy and the preview update.
		/// </summary>
		void CurrentState_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			if (Model.GraphStateInfos != null && CurrentStateIndex < Model.GraphStateInfos.Count) {
				var modelState = Model.GraphStateInfos[CurrentStateIndex];
				modelState.BorderColor = CurrentState.BorderColor;
				modelState.CanChangeBorder = CurrentState.CanChangeBorder;
				modelState.ShadowColor = CurrentState.ShadowColor;
				modelState.ShadowOffsetX = CurrentState.ShadowOffsetX;
				modelState.ShadowOffsetY = CurrentState.ShadowOffsetY;
				modelState.UseShadowEffects = CurrentState.UseShadowEffects;
				RefreshGraphStateFill(modelState);
				// The preview shape follows the shadow settings. ShadowColor must be a colour
				// string ColorConverter accepts. Offsets are read with the current culture first,
				// then the invariant culture; missing or malformed text yields zero.
				Elbow.ShadowParameter.IsUsed = CurrentState.UseShadowEffects;
				Elbow.ShadowParameter.ColorBackground =
					(Color) ColorConverter.ConvertFromString(CurrentState.ShadowColor);
				Elbow.ShadowParameter.ShadowX = GraphStateInfo.ParseShadowOffset(CurrentState.ShadowOffsetX);
				Elbow.ShadowParameter.ShadowY = GraphStateInfo.ParseShadowOffset(CurrentState.ShadowOffsetY);
				Elbow.IsFirstOpen = false;
			}
		}

		/// <summary>
		/// Copies every fill setting one by one from CurrentState into the given model state.
		/// </summary>
		private void RefreshGraphStateFill(GraphStateInfo modelState) {
			modelState.Fill.BackgroundFillColor = CurrentState.Fill.BackgroundFillColor;
			modelState.Fill.FillCanChanged = CurrentState.Fill.FillCanChanged;
			modelState.Fill.FillType = CurrentState.Fill.FillType;
			modelState.Fill.ForegroundFillColor = CurrentState.Fill.ForegroundFillColor;
			modelState.Fill.GradientOrientation = CurrentState.Fill.GradientOrientation;
			modelState.Fill.GradientType = CurrentState.Fill.GradientType;
			modelState.Fill.TextureUri = CurrentState.Fill.TextureUri;
			modelState.Fill.UseFill = CurrentState.Fill.UseFill;
		}

		/// <summary>
		/// Attached only between OnViewOpened and OnViewClosed. A change of CurrentStateIndex, or
		/// an empty property name, takes the first branch.
		/// </summary>
		private void GraphPropertyViewModel_PropertyChanged(object sender,
			System.ComponentModel.PropertyChangedEventArgs e) {
			if (e.PropertyName == "CurrentStateIndex" || e.PropertyName == string.Empty) {
				// The index is written to the model first, so GetState and later saves see the new
				// status.
				Model.StatusIndex = CurrentStateIndex;
				if (CurrentState != null) {
					CurrentState.PropertyChanged -= CurrentState_PropertyChanged;
					CurrentState.ChildChanged -= CurrentState_ChildChanged;
				}
				CurrentState = GetState(Model.StatusIndex);
				if (CurrentState != null) {
					CurrentState.PropertyChanged += CurrentState_PropertyChanged;
					CurrentState.ChildChanged += CurrentState_ChildChanged;
				}
			} else if (e.PropertyName == "SelectedGraphInfo" || e.PropertyName == string.Empty) {
				if (SelectedGraphInfo != null) {
					// Rebuilds the model's gallery from the new graph, then copies the state
					// GetState returns for each position over the entry at that position. Because
					// GetState consults the cache first, the values come from cached states for
					// this graph id and index when they exist.
					Model.ChangeGallery(SelectedGraphInfo.AsVector());
					for (int i = 0; i < Model.GraphStateInfos.Count; i++) {
						var modelState = GetState(i);
						var graphState = Model.GraphStateInfos[i];
						graphState.BorderColor = modelState.BorderColor;
						graphState.CanChangeBorder = modelState.CanChangeBorder;
						graphState.CanChangeFill = modelState.CanChangeFill;
						graphState.Fill.BackgroundFillColor = modelState.Fill.BackgroundFillColor;
						graphState.Fill.FillCanChanged = modelState.Fill.FillCanChanged;
						graphState.Fill.FillType = modelState.Fill.FillType;
						graphState.Fill.ForegroundFillColor = modelState.Fill.ForegroundFillColor;
						graphState.Fill.GradientOrientation = modelState.Fill.GradientOrientation;
						graphState.Fill.GradientType = modelState.Fill.GradientType;
						graphState.Fill.TextureUri = modelState.Fill.TextureUri;
						graphState.Fill.UseFill = modelState.Fill.UseFill;
						graphState.ShadowColor = modelState.ShadowColor;
						graphState.ShadowOffsetX = modelState.ShadowOffsetX;
						graphState.ShadowOffsetY = modelState.ShadowOffsetY;
						graphState.UseShadowEffects = modelState.UseShadowEffects;
					}
					if (CurrentState != null) {
						CurrentState.PropertyChanged -= CurrentState_PropertyChanged;
						CurrentState.ChildChanged -= CurrentState_ChildChanged;
					}
					// After a graph change the editor always returns to status 0.
					CurrentState = GetState(0);
					if (CurrentState != null) {
						CurrentState.PropertyChanged += CurrentState_PropertyChanged;
						CurrentState.ChildChanged += CurrentState_ChildChanged;
					}
				} else {
					// The setter ignores an unchanged value, so this assignment has no effect;
					// Model.Id is cleared so the model no longer refers to a graph.
					SelectedGraphInfo = null;
					Model.Id = Guid.Empty;
				}
			}
		}

		public Visibility GraphHeightAndWidthVisibility {
			get { return _graphHeightAndWidthVisibility; }
			set {
				_graphHeightAndWidthVisibility = value;
				NotifyOfPropertyChange(() => GraphHeightAndWidthVisibility);
			}
		}

		public Visibility GraphHeightVisibility {
			get { return _graphHeightVisibility; }
			set {
				_graphHeightVisibility = value;
				NotifyOfPropertyChange(() => GraphHeightVisibility);
			}
		}

		public Visibility GraphWidthVisibility {
			get { return _graphWidthVisibililty; }
			set {
				_graphWidthVisibililty = value;
				NotifyOfPropertyChange(() => GraphWidthVisibility);
			}
		}

		public int MaxGraphHeight {
			get { return _maxGraphHeight; }
			set {
				_maxGraphHeight = value;
				NotifyOfPropertyChange(() => MaxGraphHeight);
			}
		}

		public int MaxGraphWidth {
			get { return _maxGraphWidth; }
			set {
				_maxGraphWidth = value;
				NotifyOfPropertyChange(() => MaxGraphWidth);
			}
		}

		public Visibility StatusDescriptionVisibility {
			get { return _statusDescriptionVisibility; }
			set {
				_statusDescriptionVisibility = value;
				NotifyOfPropertyChange(() => StatusDescriptionVisibility);
			}
		}

		public GraphInfo SelectedGraphInfo {
			get { return _selectedGraphInfo; }
			set {
				// Reference comparison; assigning the same instance raises no notifications.
				if (value == _selectedGraphInfo) {
					return;
				}
				_selectedGraphInfo = value;
				NotifyOfPropertyChange(() => SelectedGraphInfo);
				NotifyOfPropertyChange(() => CanEditGraph);
				NotifyOfPropertyChange(() => CanAddToFavoritesCategory);
			}
		}

		public int CurrentStateIndex {
			get { return _currentStateIndex; }
			set {
				// Negative values are clamped to 0, e.g. -1 becomes 0. Every setter call raises
				// notifications for the status-dependent flags, even when the value is unchanged.
				_currentStateIndex = value < 0 ? 0 : value;
				NotifyOfPropertyChange(() => CurrentStateIndex);
				NotifyOfPropertyChange(() => CurrentStateCanFill);
				NotifyOfPropertyChange(() => CurrentStateCanChangeBorderColor);
				NotifyOfPropertyChange(() => CurrentStateCanChangeFillColor);
				NotifyOfPropertyChange(() => CurrentStateCanSettingShadow);
				NotifyOfPropertyChange(() => CanSetAsDefaultGraph);
			}
		}

		public GraphStateInfo CurrentState {
			get { return _currentState; }
			set {
				if (_currentState == value) {
					return;
				}
				_currentState = value;
				NotifyOfPropertyChange(() => CurrentState);
				NotifyOfPropertyChange(() => CanDefaultColor);
			}
		}

		public bool CanEditGraph {
			get { return SelectedGraphInfo != null; }
		}

		public bool CurrentStateCanFill {
			get {
				// True only when a graph is selected and its status at CurrentStateIndex allows
				// colour changes; an index beyond GraphStatuses gives false.
				return SelectedGraphInfo != null &&
				       CurrentStateIndex >= 0 &&
				       SelectedGraphInfo.GraphStatuses.Count > CurrentStateIndex &&
				       SelectedGraphInfo.GraphStatuses[CurrentStateIndex].CanChangeColor;
			}
		}

		public bool CurrentStateCanChangeBorderColor {
			get {
				return SelectedGraphInfo != null &&
				       CurrentStateIndex >= 0 &&
				       SelectedGraphInfo.GraphStatuses.Count > CurrentStateIndex &&
				       SelectedGraphInfo.GraphStatuses[CurrentStateIndex].CanChangeBorderColor;
			}
		}

		public bool CurrentStateCanChangeFillColor {
			get {
				return SelectedGraphInfo != null &&
				       CurrentStateIndex >= 0 &&
				       SelectedGraphInfo.GraphStatuses.Count > CurrentStateIndex &&
				       SelectedGraphInfo.GraphStatuses[CurrentStateIndex].CanChangeFillColor;
			}
		}

		public bool CurrentStateCanSettingShadow {
			// Unlike the other flags, this one does not check CurrentStateIndex against the number
			// of statuses.
			get { return SelectedGraphInfo != null && CurrentStateIndex >= 0; }
		}

		public bool CanDefaultColor {
			get { return CurrentState != null; }
		}

		/// <summary>
		/// Restores the current state's border colour and, when the graph status defines a
		/// changeable fill, its fill settings from the selected graph's own status at
		/// CurrentState.Index. Shadow settings are left unchanged. It assumes SelectedGraphInfo is
		/// set and has a status at that index.
		/// </summary>
		public void DefaultColor() {
			var defaultStatus = SelectedGraphInfo.GraphStatuses[CurrentState.Index].AsStatusVector();
			CurrentState.BorderColor = defaultStatus.GetLineColorCanChanged().ToString();
			var defaultFill = defaultStatus.GetFillCanChanged();
			if (defaultFill != null) {
				CurrentState.Fill.ForegroundFillColor = defaultFill.ForegroundFillColor.ToString();
				CurrentState.Fill.BackgroundFillColor = defaultFill.BackgroundFillColor.ToString();
				CurrentState.Fill.FillType = defaultFill.FillType;
				CurrentState.Fill.GradientType = defaultFill.GradientType;
				CurrentState.Fill.GradientOrientation = defaultFill.GradientOrientation;
				// The default fill stores a texture index, which TextureCollection maps to the URI
				// the state keeps.
				CurrentState.Fill.TextureUri =
					TextureCollection.GetTextureByIndex(defaultFill.TextureIndex);
			}
		}

		/// <summary>
		/// Resolves a status index in four steps: a negative index gives null; a cached state for
		/// the selected graph is returned; a model state whose Index matches is cached and
		/// returned; otherwise a new state is built from the selected graph's status vector and
		/// added to both the model and the cache.
		/// </summary>
		private GraphStateInfo GetState(int index) {
			if (index < 0) {
				return null;
			}
			if (SelectedGraphInfo != null) {
				var key = $"{SelectedGraphInfo.Id}{index}";
				if (_statusStateInfosCache.Any(t => t.Key == key)) {
					return _statusStateInfosCache[key];
				}
			}
			// With an empty model list the result is null, so states are built from the graph only
			// when the model already holds at least one state.
			if (Model.GraphStateInfos.Count <= 0) {
				return null;
			}
			var graphStateInfo = Model.GraphStateInfos.FirstOrDefault(o => o.Index == index);
			if (graphStateInfo != null) {
				// This entry is keyed by SelectedGraphInfo.Id, like the lookup above, and falls
				// back to Model.Id when no graph is selected.
				var key = SelectedGraphInfo != null ? $"{SelectedGraphInfo.Id}{index}" : $"{Model.Id}{index}";
				_statusStateInfosCache[key] = graphStateInfo;
				return graphStateInfo;
			}
			var statusVectorGraphic =
				SelectedGraphInfo?.AsVector().Statuses.FirstOrDefault(t => t.Index == index);
			// A null result also covers the case where no graph is selected, which keeps
			// SelectedGraphInfo non-null below.
			if (statusVectorGraphic == null) {
				return null;
			}
			var item = GraphStateInfo.CreateAsChild(statusVectorGraphic);
			Model.GraphStateInfos.Add(item);
			var graphInfoCacheKey = $"{SelectedGraphInfo.Id}{index}";
			// Add cannot clash here, because the cache lookup for this key missed at the start of
			// the method.
			_statusStateInfosCache.Add(graphInfoCacheKey, item);
			return item;
		}

		protected override object CreateView() {
			// Reuses the view passed to the constructor, if any; otherwise a new GraphPropertyView
			// is created.
			return _view ?? new GraphPropertyView();
		}

		public void AddGraph() {
			var viewModel = new GraphCreateViewModel(_projectGraphRelativePath);
			var result = IoC.Get<IWindowManager>().ShowDialog(viewModel);
			// ShowDialog returns a nullable bool, so only an explicit true (confirmation) applies
			// the new graph.
			if (result == true) {
				var graphInfo = viewModel.Graph;
				UpdateGalleryByVectorGraph(graphInfo);
			}
		}

		public void EditGraph() {
			_graphLibraryViewService.OpenGraph(SelectedGraphInfo, false);
		}

		protected override void OnViewOpened() {
			base.OnViewOpened();
			PropertyChanged += GraphPropertyViewModel_PropertyChanged;
		}

		protected override void OnViewClosed() {
			base.OnViewClosed();
			// Only a GraphPropertyViewNew is detached and dropped, so the next CreateView builds a
			// fresh GraphPropertyView instead of reusing it.
			var updateView = _view as GraphPropertyViewNew;
			if (updateView != null) {
				updateView.DataContext = null;
				_view = null;
			}
			PropertyChanged -= GraphPropertyViewModel_PropertyChanged;
		}

		public void AddToFavoritesCategory() {
			var screenManager = IoC.Get<IWindowManager>();
			var viewModel = new AddToFavoritesCategoryViewModel(SelectedGraphInfo);
			screenManager.ShowDialog(viewModel);
		}

		public bool CanAddToFavoritesCategory {
			get { return SelectedGraphInfo != null; }
		}

		public void Import() {
			// A null result from the import is ignored by UpdateGalleryByVectorGraph.
			var graph = _projectContext.Services.ProjectGraphLibraryService.Import();
			UpdateGalleryByVectorGraph(graph);
		}

		/// <summary>
		/// Points the model at the graph's id and gallery. For a GraphInfo it also reloads the
		/// thumbnail from Thumbnails\&lt;name&gt;.png, replacing any entry with that name, and
		/// selects the name, which loads the graph through the SelectedImage setter.
		/// </summary>
		private void UpdateGalleryByVectorGraph(IVectorGraphic vectorGraphic) {
			if (vectorGraphic == null) {
				return;
			}
			Model.Id = vectorGraphic.Id;
			Model.ChangeGallery(vectorGraphic);
			var info = vectorGraphic as GraphInfo;
			if (info == null) {
				return;
			}
			var thumbnailImage = GetBitmapImageByFile(Path.Combine(_projectGraphRelativePath,
				"Thumbnails", info.Name + ".png"));
			if (Thumbnails.ContainsKey(info.Name)) {
				Thumbnails.Remove(info.Name);
			}
			// The image is null when the .png file does not exist, but the name is still added.
			Thumbnails.Add(info.Name, thumbnailImage);
			SelectedImage = info.Name;
		}

		/// <summary>
		/// Returns null when the file does not exist. Any failure while reading or decoding
		/// surfaces as FsDataErrorException with a localized message.
		/// </summary>
		private static BitmapImage GetBitmapImageByFile(String thumbnailImage) {
			BitmapImage bitmapImage = null;
			try {
				if (File.Exists(thumbnailImage)) {

					// The file is read fully into memory, and OnLoad decodes it during EndInit, so
					// the stream can be disposed at once and the file is not left open.
					using (var ms = new MemoryStream(File.ReadAllBytes(thumbnailImage))) {
						bitmapImage = new BitmapImage();
						bitmapImage.BeginInit();
						bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
						bitmapImage.StreamSource = ms;
						bitmapImage.EndInit();
					}
				}
			}
			catch {
				throw new FsDataErrorException(FenviDor.Services.Fs.StringParser.Parse("${res:Fs.Components.ImageDataError}"));
			}
			return bitmapImage;
		}

		/// <summary>
		/// Loads the graph by id and rebuilds the gallery, passing null when no file matches.
		/// CurrentState is bound only if none is bound yet, so an existing binding is kept.
		/// </summary>
		private void ChangeGraph(Guid id) {
			SelectedGraphInfo = GetGraphInfoByGuid(id);
			Model.ChangeGallery(SelectedGraphInfo?.AsVector());
			if (CurrentState == null) {
				CurrentState = GetState(Model.StatusIndex);
				if (CurrentState != null) {
					CurrentState.PropertyChanged += CurrentState_PropertyChanged;
					CurrentState.ChildChanged += CurrentState_ChildChanged;
				}
			}
		}

		/// <summary>
		/// Does nothing when no initializer exists for the key. Otherwise the initializer fills the
		/// model. If the model then has no id, or no graph file matches it, the gallery's default
		/// id is used. The graph and selected thumbnail are then applied.
		/// </summary>
		public void InitDefaultGraph(string componentKey) {
			var initializer = _projectContext.Services.GetRequiredService<IGraphInitializerFactory>().GetInitializer(componentKey);
			if (initializer == null) {
				return;
			}
			_associatedComponentKey = componentKey;
			initializer.Init(Model);
			if (Model.Id.IsEmpty() || GetGraphInfoByGuid(Model.Id) == null) {
				var mainDir = HmiServices.ProjectService.CurrentProject?.ProjectInformation.ProjectDirectory;
				if (mainDir != null) {
					Model.Id = GraphLibThumbnailManager.GetDefaultId(Path.Combine(mainDir, @"HMI\Lib\Graphics"));
				}
			}
			if (!Model.Id.IsEmpty()) {
				ChangeGraph(Model.Id);
			}
			// With isInit, the first thumbnail is selected when the model's id matches no project
			// graph, and UseGraph records whether any graph name was found.
			InitSelectedImage(isInit: true);
		}

		public bool CanSetAsDefaultGraph => SelectedGraphInfo != null;

		public Visibility SetAsDefaultGraphVisibility {
			get {
				if (!_projectOptions.CanSetDefaultGraph ||
					_associatedComponentKey.IsNullOrEmpty()) {
					return Visibility.Collapsed;
				}
				return Visibility.Visible;
			}
		}

		/// <summary>
		/// Records the selected graph's id as the default for the associated component key and
		/// saves the setting; SelectedGraphInfo must be set, as CanSetAsDefaultGraph requires.
		/// </summary>
		public void SetAsDefaultGraph() {
			var graphId = SelectedGraphInfo.Id;
			var defaultGraphSettings = _projectContext.Services.GetRequiredService<IDefaultGraphSettings>();
			defaultGraphSettings.SetAsDefaultGraph(_associatedComponentKey, graphId);
			defaultGraphSettings.Save();
			MessageService.Show(ICSharpCode.Core.StringParser.Parse("${res:SetAsDefaultGraphSuccessMessage}"));
		}

		public string HelpContextKey {
			get { return "GraphProperties"; }
		}

		private ObservableDictionary<string, BitmapImage> _thumbnails = new ObservableDictionary<string, BitmapImage>();

		public ObservableDictionary<string, BitmapImage> Thumbnails {
			get { return _thumbnails; }
			set {
				if (value == _thumbnails) {
					return;
				}
				_thumbnails = value;
				NotifyOfPropertyChange(() => Thumbnails);
			}
		}

		private ObservableDictionary<string, BitmapImage> _graphStatusThumbnails = new ObservableDictionary<string, BitmapImage>();

		public ObservableDictionary<string, BitmapImage> GraphStatusThumbnails {
			get { return _graphStatusThumbnails; }
			set {
				if (value == _graphStatusThumbnails) {
					return;
				}
				_graphStatusThumbnails = value;
				NotifyOfPropertyChange(() => GraphStatusThumbnails);
			}
		}

		/// <summary>
		/// Loads every .png in the gallery's Thumbnails folder, keyed by file name without
		/// extension, e.g. "Pump2.png" becomes "Pump2". Files are read in natural order. A missing
		/// project or folder leaves the collection empty.
		/// </summary>
		private void InitThumbnails() {
			Thumbnails.Clear();
			var mainDir = HmiServices.ProjectService.CurrentProject?.ProjectInformation.ProjectDirectory;
			if (mainDir == null) {
				return;
			}
			var tempPath = Path.Combine(mainDir, @"HMI\Lib\Graphics", "Thumbnails");
			if (!Directory.Exists(tempPath)) {
				return;
			}
			var directory = new DirectoryInfo(tempPath);
			var files = directory.GetFiles("*.png").ToArray();
			Array.Sort(files, (x, y) => StrCmpLogicalW(x.Name, y.Name));
			foreach (var fileInfo in files) {
				var image = GetBitmapImageByFile(fileInfo.FullName);
				Thumbnails.Add(Path.GetFileNameWithoutExtension(fileInfo.FullName), image);
			}
		}

		/// <summary>
		/// Status thumbnails are kept in a subfolder named after the graph. The collection is
		/// cleared only once that folder is found, so when it is missing the earlier entries stay.
		/// </summary>
		private void InitGraphStatusThumbnails(string graphName) {
			if (string.IsNullOrEmpty(graphName)) {
				return;
			}
			var mainDir = HmiServices.ProjectService.CurrentProject?.ProjectInformation.ProjectDirectory;
			if (mainDir == null) {
				return;
			}
			var tempPath = Path.Combine(mainDir, @"HMI\Lib\Graphics", "Thumbnails", graphName);
			if (!Directory.Exists(tempPath)) {
				return;
			}
			GraphStatusThumbnails.Clear();
			var directory = new DirectoryInfo(tempPath);
			var fileInfos = directory.GetFiles("*.png").ToArray();
			Array.Sort(fileInfos, (x, y) => StrCmpLogicalW(x.Name, y.Name));
			foreach (var fileInfo in fileInfos) {
				var image = GetBitmapImageByFile(fileInfo.FullName);
				GraphStatusThumbnails.Add(Path.GetFileNameWithoutExtension(fileInfo.FullName), image);
			}
		}

		/// <summary>
		/// The chosen name is the Text of the project graph matched to Model.Id; when nothing
		/// matches, an empty string is used, which selects no graph.
		/// </summary>
		private void InitSelectedImage(bool isInit = false) {
			var selectedImage = GraphCategory.GetCurrentProjectGraphByGraphId(Model.Id);
			if (isInit) {
				if (string.IsNullOrEmpty(selectedImage?.Text) && _thumbnails.Keys.Count > 0) {
					selectedImage = GraphCategory.GetGraphCategoryByFileName(_thumbnails.Keys.ToList()[0]);
				}
				Model.UseGraph = !string.IsNullOrEmpty(selectedImage?.Text);
			}
			SelectedImage = selectedImage?.Text ?? string.Empty;
		}

		private string _selectedImage;

		public string SelectedImage {
			get { return _selectedImage; }
			set {
				// Null and unchanged names are ignored. An empty name is stored but loads no
				// graph.
				if (value == _selectedImage || value == null) {
					return;
				}
				_selectedImage = value;
				NotifyOfPropertyChange(() => SelectedImage);
				// A name seen before reuses the stored GraphInfo. Otherwise <gallery>\<name>.fsvg
				// is loaded, e.g. "Valve" gives ...\HMI\Lib\Graphics\Valve.fsvg, and a clone is
				// stored under the name.
				if (_tempGraphInfos.Any(t => t.Key == value)) {
					SelectedGraphInfo = _tempGraphInfos[value];
				} else if (!string.IsNullOrEmpty(SelectedImage)) {
					string galleryPath =
						_projectGraphRelativePath ??
						Path.Combine(_projectContext.ProjectInformation.ProjectDirectory, @"HMI\Lib\Graphics");
					var fileName = Path.Combine(galleryPath, value + ".fsvg");
					SelectedGraphInfo = XmlFileModelBase<GraphInfo>.FetchAsChild(fileName);
					if (SelectedGraphInfo != null) {
						SelectedGraphInfo.GraphConfigDir = galleryPath;
						_tempGraphInfos.Add(value, SelectedGraphInfo.Clone());
					}
				}
				InitGraphStatusThumbnails(value);
				// Each new selection starts at status 0, which also refreshes the status-dependent
				// flags.
				CurrentStateIndex = 0;
			}
		}

		/// <summary>
		/// Maps a graph id to its name through the gallery's thumbnail manager and loads
		/// &lt;name&gt;.fsvg. It returns null when that file does not exist, and tags the loaded
		/// graph with the gallery directory.
		/// </summary>
		private GraphInfo GetGraphInfoByGuid(Guid guid) {
			string galleryPath =
				_projectGraphRelativePath ??
				Path.Combine(_projectContext.ProjectInformation.ProjectDirectory, @"HMI\Lib\Graphics");
			string graphName = GraphLibThumbnailManager.GetGraphNameByGraphGuidFromRelateDir(galleryPath, guid);
			var fileName = Path.Combine(galleryPath, graphName + ".fsvg");
			if (!File.Exists(fileName)) {
				return null;
			}
			var graphInfo = XmlFileModelBase<GraphInfo>.FetchAsChild(fileName);
			graphInfo.GraphConfigDir = galleryPath;
			return graphInfo;
		}
	}
}

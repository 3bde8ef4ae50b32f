/*
 * Indexes a set of HMI window models by id and by window type, caches each window's build id, and
 * answers lookups and rule checks from that index. Initialize must run before anything else, since
 * it fills the id map, the per-type maps and the build-id cache, and records the Standard and
 * DropDown build ids. Every lookup, the Windows property and Check read those maps. Check walks
 * every window, reports media players when the current project uses 16-bit colour, then hands each
 * window to a checker made by the injected factory.
 */
namespace Hmi.Windowing
{
    #region Using Directives
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Torvoto.Core;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Components;
    using FenviDor.Hmi.Models.Components;
    using FenviDor.Hmi.Models.Rule;
    using FenviDor.Hmi.Models.Window;
    using FenviDor.Hmi.Rule;
    using FenviDor.Hmi.Window;
    using FenviDor.HMIWizard;
    using FenviDor.Locating;

    using Torvoto.Annotations;
    #endregion

    class WindowService : WindowBuildInfoProvider, IReadonlyWindowService
    {
        #region Fields
        private readonly ICheckerFactory checkerFactory;

        /// <summary>
        /// Keyed by window UniqueId with exactly the same keys as winMap, filled together in
        /// Initialize.
        /// </summary>
        private Dictionary<Guid, uint> buildIdCache;

        /// <summary>
        /// Nullable so GetDropDownWindowBuildId can tell whether Initialize saw any DropDown
        /// window.
        /// </summary>
        private uint? dropDownWinBuildId;

        /// <summary>
        /// Stays 0 when no Standard window was passed to Initialize.
        /// </summary>
        private uint publicWinBuildId;

        private Dictionary<Guid, HmiWindowModel> winMap;

        private Dictionary<WindowType, Dictionary<Guid, HmiWindowModel>> winTypeMap;
        #endregion

        #region Constructors

        public WindowService([NotNull]ICheckerFactory checkerFactory)
        {
            if (checkerFactory == null)
            {
                throw new ArgumentNullException("checkerFactory");
            }

            this.checkerFactory = checkerFactory;
        }
        #endregion

        #region Method
        /// <inheritdoc />
        public HmiWindowModel GetWindow(Guid id)
        {
            IdentifierConstraint.Windows.CheckIdArgument(id, "id");
            if (this.winMap.ContainsKey(id) == false)
            {
                throw new WindowNotExistsException(id);
            }

            return this.winMap[id];
        }

        /// <inheritdoc />
        public uint GetWindowBuildId(Guid id)
        {
            IdentifierConstraint.Windows.CheckIdArgument(id, "id");
            if (this.winMap.ContainsKey(id) == false)
            {
                throw new WindowNotExistsException(id);
            }

            // Because buildIdCache holds the same keys as winMap, the check above guarantees this
            // indexer finds an entry.
            return this.buildIdCache[id];
        }

        public uint GetDropDownWindowBuildId()
        {
            // Only set when Initialize met a window of type DropDown.
            if (this.dropDownWinBuildId.HasValue == false)
            {
                throw new InvalidOperationException("The dropDown window is not setted.");
            }

            return this.dropDownWinBuildId.Value;
        }

        /// <inheritdoc />
        public uint GetPulicWindowBuildId()
        {
            return this.publicWinBuildId;
        }
        public void Check(IRuleContext ruleContext, Location rootLocation)
        {
            HMIProjectInfo hmiInfo = AppService.Invoke<HMIProjectInfo>("GetCurrentHMIInfo", new object[0]);
            // With no project info colorBits is null, and null == 16 is false, so the media player
            // rule below is skipped.
            int? colorBits = hmiInfo != null ? hmiInfo.ColorBits : (int?)null;
            using (IEnumerator<HmiWindowModel> enumerator = this.Windows.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    HmiWindowModel window = enumerator.Current;
                    if (window.Graphics.Count > 0)
                    {
                        window.Graphics.ForEach(delegate(GraphicBaseModel g)
                        {
                            if (g is IComponentModel)
                            {
                                // One error per MediaPlayer component, each located at the window
                                // frame, so a window holding two players gets two errors at the
                                // same location.
                                if (g.GraphicType == GraphicTypes.MediaPlayer && colorBits == 16)
                                {
                                    Location location = rootLocation.AppendNew(HmiWindowHelper.GetLocationFrame(window));
                                    ruleContext.AddErrorResult(FenviDor.Services.Fs.StringParser.Parse("${res:MediaPlayerNotSupport}"), location);
                                }
                            }
                        });
                    }

                    // Runs for every window, whether or not media player errors were added above.
                    this.checkerFactory.Create(window).Check(ruleContext, rootLocation);
                }
            }
        }

        public void Initialize(
            [NotNull]IEnumerable<HmiWindowModel> windows,
            [NotNull] SplashScreenConfigModel splashScreen)
        {
            if (windows == null)
            {
                throw new ArgumentNullException("windows");
            }

            if (splashScreen == null)
            {
                throw new ArgumentNullException("splashScreen");
            }

            // ToDictionary throws ArgumentException on a repeated UniqueId, so duplicate ids abort
            // Initialize before any other map is built.
            this.winMap = windows.ToDictionary(w => w.UniqueId, w => w);
            // The window count is an upper bound on the number of distinct types, so the capacity
            // never needs to grow.
            this.winTypeMap = new Dictionary<WindowType, Dictionary<Guid, HmiWindowModel>>(this.winMap.Count);
            foreach (HmiWindowModel window in this.winMap.Values)
            {
                if (this.winTypeMap.ContainsKey(window.Type) == false)
                {
                    this.winTypeMap.Add(window.Type, new Dictionary<Guid, HmiWindowModel>());
                }

                // Ids are already unique from winMap, so this Add cannot collide inside a type's
                // map.
                this.winTypeMap[window.Type].Add(window.UniqueId, window);
            }

            this.buildIdCache = new Dictionary<Guid, uint>(this.winMap.Count);
            foreach (HmiWindowModel hmiWindowModel in this.winMap.Values)
            {
                uint buildId = hmiWindowModel.GetBuildId();
                // With several Standard or DropDown windows, the one enumerated last overwrites
                // the earlier build id.
                switch (hmiWindowModel.Type)
                {
                    case WindowType.Standard:
                        this.publicWinBuildId = buildId;
                        break;

                    case WindowType.DropDown:
                        this.dropDownWinBuildId = buildId;
                        break;
                }

                this.buildIdCache.Add(hmiWindowModel.UniqueId, buildId);
            }

            this.SplashScreen = splashScreen;
        }

        /// <inheritdoc />
        public bool Exists(Guid id)
        {
            IdentifierConstraint.Windows.CheckIdArgument(id, "id");
            return this.winMap.ContainsKey(id);
        }

        /// <inheritdoc />
        public bool Exists(WindowType windowType, Guid id)
        {
            IdentifierConstraint.Windows.CheckIdArgument(id, "id");
            Dictionary<Guid, HmiWindowModel> windowsOfType;
            // An unknown window type yields false instead of throwing.
            return this.winTypeMap.TryGetValue(windowType, out windowsOfType) && windowsOfType.ContainsKey(id);
        }
        #endregion

        #region Properties
        /// <inheritdoc />
        public IEnumerable<HmiWindowModel> Windows
        {
            get { return this.winMap.Values; }
        }

        /// <inheritdoc />
        public IEnumerable<HmiWindowModel> GetWindows(WindowType windowType)
        {
            // Unlike Exists, this indexer throws KeyNotFoundException when no window of that type
            // was given to Initialize.
            return this.winTypeMap[windowType].Values;
        }

        public SplashScreenConfigModel SplashScreen { get; private set; }
        #endregion
    }
}

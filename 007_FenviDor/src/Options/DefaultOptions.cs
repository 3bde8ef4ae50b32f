/*
 * Holds the IDE's user settings as boolean properties, each read from and written straight to
 * ICSharpCode's PropertyService under a fixed string key. A default is used when the key has never
 * been set. No value is kept on the instance, so every DefaultOptions object sees the same
 * settings, and a value set through one interface is visible through all the others it implements.
 */
using ICSharpCode.Core;
using FenviDor.Hmi.Options;

namespace FenviDor.Options
{
    /// <summary>
    /// The key strings, not the property names, decide where a value is stored. Changing a key
    /// makes saved settings fall back to their defaults.
    /// </summary>
    public class DefaultOptions : IProjectOptions, IBuildOptions, IFsOptions, IGraphicsLibraryOptions, ObraFenerOptions, IDebugOptions, IAutoUpdateOption
    {
        public bool AutoLoadLastProject
        {
            // Returns true until a value is first stored under this key.
            get { return PropertyService.Get<bool>("AutoLoadLastProject", true); }
            set { PropertyService.Set("AutoLoadLastProject", value); }
        }


        public bool EnableAutoUpdate
        {
            // The generic type is inferred from the default, so this reads a bool just like the
            // explicit Get<bool> calls.
            get { return PropertyService.Get("EnableAutoUpdate", true); }
            set { PropertyService.Set("EnableAutoUpdate", value); }
        }

        public bool AutoStartPerfermanceMinitor
        {
            get { return PropertyService.Get<bool>("AutoStartPerfermanceMinitor", true); }
            set { PropertyService.Set("AutoStartPerfermanceMinitor", value); }
        }

        public bool CanSetDefaultGraph
        {
            get { return PropertyService.Get<bool>("CanSetDefaultGraph", false); }
            set { PropertyService.Set("CanSetDefaultGraph", value); }
        }

        public bool CanSetDefaultKeyboard
        {
            get { return PropertyService.Get<bool>("CanSetDefaultKeyboard", false); }
            set { PropertyService.Set("CanSetDefaultKeyboard", value); }
        }

        public bool EnableFBox
        {
            // The key carries an "HMI." prefix that the property name lacks.
            get { return PropertyService.Get("HMI.EnableFBox", false); }
            set { PropertyService.Set("HMI.EnableFBox", value); }
        }

        public bool IsGraphicsLibraryAdmin
        {
            get { return PropertyService.Get("IsGraphicsLibraryAdmin", false); }
            set { PropertyService.Set("IsGraphicsLibraryAdmin", value); }
        }

        public bool EnableSimulatorDebugModel
        {
            get { return PropertyService.Get("EnableSimulatorDebugModel", false); }
            set { PropertyService.Set("EnableSimulatorDebugModel", value); }
        }

        public bool EnableBuildDiagnostic
        {
            // This key uses an underscore separator ("Build_"), not a dot.
            get { return PropertyService.Get("Build_EnableBuildDiagnostic", false); }
            set { PropertyService.Set("Build_EnableBuildDiagnostic", value); }
        }

        public bool EnableAutomationTest
        {
            get { return PropertyService.Get("EnableAutomationTest", false); }
            set { PropertyService.Set("EnableAutomationTest", value); }
        }

        /// <summary>Macros are built one after another rather than in parallel (030's macro compilation panel sets it, 008's macro service reads it).</summary>
        public bool IsMacroSerially
        {
            get { return PropertyService.Get("IsMacroSerially", false); }
            set { PropertyService.Set("IsMacroSerially", value); }
        }

        public bool HideWindowIcon
        {
            get { return PropertyService.Get("HideWindowIcon", false); }
            set { PropertyService.Set("HideWindowIcon", value); }
        }

        public bool IsHelpDebugMode
        {
            get { return PropertyService.Get("IsHelpDebugMode", false); }
            set { PropertyService.Set("IsHelpDebugMode", value); }
        }

        public bool UseCanvasPosition
        {
            get { return PropertyService.Get("Designer.UseCanvasPosition", false); }
            set { PropertyService.Set("Designer.UseCanvasPosition", value); }
        }

        public bool ViewSettingsDebugMode
        {
            // The debug keys mix "Debug." and "Debug_" separators, and each must be kept exactly
            // as written.
            get { return PropertyService.Get("Debug.ViewSettingsDebugMode", false); }
            set { PropertyService.Set("Debug.ViewSettingsDebugMode", value); }
        }
        public bool MacroDebugMode
        {
            get { return PropertyService.Get("Debug.MacroDebugMode", false); }
            set { PropertyService.Set("Debug.MacroDebugMode", value); }
        }

        public bool CheckConductorSavable
        {
            // This is the only debug flag here that defaults to true.
            get { return PropertyService.Get("Debug.CheckConductorSavable", true); }
            set { PropertyService.Set("Debug.CheckConductorSavable", value); }
        }

        public bool EnableWindowDesignerDiagnostic
        {
            get { return PropertyService.Get("Debug_EnableWindowDesignerDiagnostic", false); }
            set { PropertyService.Set("Debug_EnableWindowDesignerDiagnostic", value); }
        }

        public bool ViewDebugMode
        {
            get { return PropertyService.Get("Debug_ViewDebugMode", false); }
            set { PropertyService.Set("Debug_ViewDebugMode", value); }
        }
    }
}

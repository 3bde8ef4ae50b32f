/*
 * Holds every setting of an F-key switch action as public mutable properties and converts them to
 * and from SwitchFKeyFuncInfoDto. Load creates a model and fills it through LoadCore, which maps
 * enum-typed fields with FromDto and copies strings, numbers, flags and the macro Guid as they
 * are. Save writes the same fields back into a caller-supplied DTO with ToDto. All fields are
 * copied whatever Function holds, so settings for other functions survive a load and save. The
 * checker and location checker read only Function and MacroSetting.
 */
using System;

using Torvoto.Annotations;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.KeyFun;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.KeyFun
{
    /// <summary>
    /// ISwitchFKeyFuncModel的默认实现。
    /// </summary>
    [Serializable]
    public class SwitchFKeyFuncModel : SwitchActionListItemBaseModel, ISwitchFKeyFuncModel
    {
        /// <summary>
        /// Selects which of the remaining settings the action uses; only Macro makes the checkers
        /// look at MacroSetting.
        /// </summary>
        public SwitchFunctionType Function { get; set; }
        public string Content { get; set; }
        public SwitchKeyboardFuncType KeyboardFuncType { get; set; }
        public string Key { get; set; }
        public SwitchCursorDirection CursorDirection { get; set; }
        public SwitchTextSelectionType TextSelectionType { get; set; }
        public SwitchTextManipulationType TextManipulationType { get; set; }
        public SwitchMapKeyboardFunction MapKeyboardFunction { get; set; }
        /// <summary>
        /// Identifies the referenced macro. An empty value means none is chosen and draws the
        /// add-macro error when Function is Macro.
        /// </summary>
        public Guid MacroSetting { get; set; }
        /// <summary>
        /// Group bounds are stored as given; nothing here checks their range or that begin does not
        /// exceed end.
        /// </summary>
        public int DisplayGroupBegin { get; set; }
        public int DisplayGroupEnd { get; set; }

        public SwitchFKeySystemType SwitchFKeySystemType { get; set; }

        public SwitchImportExportType ImportExportType { get; set; }

        public SwitchExtendedMemoryType ExtendedMemoryType { get; set; }

        public SwitchPrintColorType PrintColorType { get; set; }

        /// <summary>
        /// Copied as is in both directions, with no clamping or validation here.
        /// </summary>
        public double PrintScaling { get; set; }

        public SwitchPrintPositionType PrintPositionType { get; set; }

        public SwitchPrintOrientation PrintOrientation { get; set; }

        public bool AutoPaperFeedIsEnabled { get; set; }

        public bool TextPrintIsEnabled { get; set; }

        public bool WatchHandPrintIsEnabled { get; set; }

        public bool TrendChartPrintIsEnabled { get; set; }

        public bool BitmapPrintIsEnabled { get; set; }

        public bool VectorPrintIsEnabled { get; set; }

        public bool BgColorPrintIsEnabled { get; set; }

        /// <summary>
        /// Strings such as Content, Key and ShortContent are assigned by reference, so null stays
        /// null across a round trip.
        /// </summary>
        public string ShortContent { get; set; }

        public SwitchSpecifiedFileType SpecifiedFileType { get; set; }

        /// <summary>
        /// Rejects a null DTO and returns a new, filled model, never null.
        /// </summary>
        [NotNull]
        public static SwitchFKeyFuncModel Load(SwitchFKeyFuncInfoDto switchFKeyFuncInfoDto)
        {
            if (switchFKeyFuncInfoDto == null)
                throw new ArgumentNullException("switchFKeyFuncInfoDto");

            var switchFKeyFuncModel = new SwitchFKeyFuncModel();
            // Filling happens in a private instance method, so building from a DTO goes through
            // Load, and each call yields a separate model object.
            switchFKeyFuncModel.LoadCore(switchFKeyFuncInfoDto);
            return switchFKeyFuncModel;
        }

        private void LoadCore(SwitchFKeyFuncInfoDto switchFKeyFuncInfoDto)
        {
            // Action is inherited from SwitchActionListItemBaseModel and is converted first
            // through FromDto, like the other enum-typed fields.
            Action = switchFKeyFuncInfoDto.Action.FromDto();
            Function = switchFKeyFuncInfoDto.Function.FromDto();
            Content = switchFKeyFuncInfoDto.Content;
            KeyboardFuncType = switchFKeyFuncInfoDto.KeyboardFuncType.FromDto();
            Key = switchFKeyFuncInfoDto.Key;
            CursorDirection = switchFKeyFuncInfoDto.CursorDirection.FromDto();
            TextSelectionType = switchFKeyFuncInfoDto.TextSelectionType.FromDto();
            TextManipulationType = switchFKeyFuncInfoDto.TextManipulationType.FromDto();
            MapKeyboardFunction = switchFKeyFuncInfoDto.MapKeyboardFunction.FromDto();
            // Guid, integer, double, bool and string fields are assigned directly; only the
            // enum-typed ones pass through FromDto.
            MacroSetting = switchFKeyFuncInfoDto.MacroSetting;
            DisplayGroupBegin = switchFKeyFuncInfoDto.DisplayGroupBegin;
            DisplayGroupEnd = switchFKeyFuncInfoDto.DisplayGroupEnd;
            SwitchFKeySystemType = switchFKeyFuncInfoDto.SwitchFKeySystemType.FromDto();
            ImportExportType = switchFKeyFuncInfoDto.ImportExportType.FromDto();
            ExtendedMemoryType = switchFKeyFuncInfoDto.ExtendedMemoryType.FromDto();
            PrintColorType = switchFKeyFuncInfoDto.PrintColorType.FromDto();
            PrintScaling = switchFKeyFuncInfoDto.PrintScaling;
            PrintPositionType = switchFKeyFuncInfoDto.PrintPositionType.FromDto();
            PrintOrientation = switchFKeyFuncInfoDto.PrintOrientation.FromDto();
            AutoPaperFeedIsEnabled = switchFKeyFuncInfoDto.AutoPaperFeedIsEnabled;
            TextPrintIsEnabled = switchFKeyFuncInfoDto.TextPrintIsEnabled;
            WatchHandPrintIsEnabled = switchFKeyFuncInfoDto.WatchHandPrintIsEnabled;
            TrendChartPrintIsEnabled = switchFKeyFuncInfoDto.TrendChartPrintIsEnabled;
            BitmapPrintIsEnabled = switchFKeyFuncInfoDto.BitmapPrintIsEnabled;
            VectorPrintIsEnabled = switchFKeyFuncInfoDto.VectorPrintIsEnabled;
            BgColorPrintIsEnabled = switchFKeyFuncInfoDto.BgColorPrintIsEnabled;
            ShortContent = switchFKeyFuncInfoDto.ShortContent;
            SpecifiedFileType = switchFKeyFuncInfoDto.SpecifiedFileType.FromDto();
        }

        /// <summary>
        /// 将模型中的值保存到数据转换对象中。
        /// </summary>
        /// <param name="switchFKeyFuncInfoDto">数据转换对象。</param>
        public void Save(SwitchFKeyFuncInfoDto switchFKeyFuncInfoDto)
        {
            // Overwrites fields of the given DTO in place instead of creating a new one. The field
            // list must stay in step with LoadCore, because a field missing from either side is
            // lost on a round trip.
            if (switchFKeyFuncInfoDto == null)
                throw new ArgumentNullException("switchFKeyFuncInfoDto");

            // Mirrors LoadCore field for field in the same order, with each enum-typed value
            // passing through ToDto.
            switchFKeyFuncInfoDto.Action = Action.ToDto();
            switchFKeyFuncInfoDto.Function = Function.ToDto();
            switchFKeyFuncInfoDto.Content = Content;
            switchFKeyFuncInfoDto.KeyboardFuncType = KeyboardFuncType.ToDto();
            switchFKeyFuncInfoDto.Key = Key;
            switchFKeyFuncInfoDto.CursorDirection = CursorDirection.ToDto();
            switchFKeyFuncInfoDto.TextSelectionType = TextSelectionType.ToDto();
            switchFKeyFuncInfoDto.TextManipulationType = TextManipulationType.ToDto();
            switchFKeyFuncInfoDto.MapKeyboardFunction = MapKeyboardFunction.ToDto();
            switchFKeyFuncInfoDto.MacroSetting = MacroSetting;
            switchFKeyFuncInfoDto.DisplayGroupBegin = DisplayGroupBegin;
            switchFKeyFuncInfoDto.DisplayGroupEnd = DisplayGroupEnd;
            switchFKeyFuncInfoDto.SwitchFKeySystemType = SwitchFKeySystemType.ToDto();
            switchFKeyFuncInfoDto.ImportExportType = ImportExportType.ToDto();
            switchFKeyFuncInfoDto.ExtendedMemoryType = ExtendedMemoryType.ToDto();
            switchFKeyFuncInfoDto.PrintColorType = PrintColorType.ToDto();
            // PrintScaling and the print flags go back unchanged, so a loaded value is saved
            // exactly as it was read.
            switchFKeyFuncInfoDto.PrintScaling = PrintScaling;
            switchFKeyFuncInfoDto.PrintPositionType = PrintPositionType.ToDto();
            switchFKeyFuncInfoDto.PrintOrientation = PrintOrientation.ToDto();
            switchFKeyFuncInfoDto.AutoPaperFeedIsEnabled = AutoPaperFeedIsEnabled;
            switchFKeyFuncInfoDto.TextPrintIsEnabled = TextPrintIsEnabled;
            switchFKeyFuncInfoDto.WatchHandPrintIsEnabled = WatchHandPrintIsEnabled;
            switchFKeyFuncInfoDto.TrendChartPrintIsEnabled = TrendChartPrintIsEnabled;
            switchFKeyFuncInfoDto.BitmapPrintIsEnabled = BitmapPrintIsEnabled;
            switchFKeyFuncInfoDto.VectorPrintIsEnabled = VectorPrintIsEnabled;
            switchFKeyFuncInfoDto.BgColorPrintIsEnabled = BgColorPrintIsEnabled;
            switchFKeyFuncInfoDto.ShortContent = ShortContent;
            switchFKeyFuncInfoDto.SpecifiedFileType = SpecifiedFileType.ToDto();
        }
    }
}

/*
 * Builds the G-code editor's property pages: normal settings, a numeric keyboard page loaded from
 * the current project, a font page, extended properties and display settings. The constructor adds
 * them in that order, and LocateItem maps each location frame to the matching index, so both must
 * change together. The keyboard and font pages are resolved from IoC, and their models are loaded
 * from the component model's own data.
 */
using Caliburn.Micro;
using Torvoto.Annotations;
using FenviDor.Components.Parts;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Components.Parts.NumericChar.KeyBoard;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Components.Parts.GCodeEditor;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using ICSharpCode.Core;
using Torvoto;
using Torvoto.Infrastructure;
using IoC = Torvoto.Infrastructure.IoC;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.View;
using FenviDor.Components.Parts.GCodeEditor;
using FenviDor.Hmi.Address;

namespace FenviDor.Components.Parts.GCodeEditorPart
{
    [ImmutableKey("GCodeEditorView")]
    public class GCodeEditorViewModel : ComponentConductorBase<GCodeEditorInfo>
    {
        #region Fields

        /// <summary>
        /// Font page for the editor; it is also the third entry in Items.
        /// </summary>
        private readonly NewFontWithPostionViewModel _fontSetting;

        #endregion

        #region Public Properties

        [NotNull]
        public NumericCharKeyBoardViewModel KeyBoardSetting { get; }
        #endregion
        #region 构造函数

        public GCodeEditorViewModel(GCodeEditorInfo model) : base(model)
        {
            Items.Add(new GCodeEditorNormalViewModel(model.GCodeEditorNormalInfo));

            //数字键盘设置.
            KeyBoardSetting = GetNumericCharKeyBoardViewModel(HmiServices.ProjectService.CurrentProject);
            // The keyboard model is loaded with the current project's device and address label
            // services, so a project must be open when this editor is constructed.
            Items.Add(KeyBoardSetting);

            //字体设置
            _fontSetting = GetNumericCharFontSetViewModel();
            Items.Add(_fontSetting);

            //展开属性.
            Items.Add(new ExtendedPropertiesViewModel(model.ExtendedPropertiesInfo));

            //显示设置.
            Items.Add(new DisplaySettingsWithConditionViewModel(Model.DisplaySettings));
        }

        private NumericCharKeyBoardViewModel GetNumericCharKeyBoardViewModel(IHmiProject project)
        {
            var viewModel = IoC.Resolve<NumericCharKeyBoardViewModel>();
            viewModel.Model = IoC.Resolve<NumericCharKeyBoardInfo>().Load(Model.KeyBoardData,
                project.Services.DeviceService, project.Services.AddressLabelService);
            // Sets the keyboard page up for character input and hides its input order option.
            viewModel.OperationAttrib = OperationAttrib.CharInput;
            viewModel.IsInputOrderVisibility = false;
            return viewModel;
        }

        private NewFontWithPostionViewModel GetNumericCharFontSetViewModel()
        {
            var viewModel = IoC.Resolve<NewFontWithPostionViewModel>();
            viewModel.Model = IoC.Resolve<NewFontWithPostionInfo>().Load(Model.FontData);
            // Limits the font page to ASCII and collapses its position style controls.
            viewModel.IsOnlyAscii = true;
            viewModel.IsShowPositionStyle = System.Windows.Visibility.Collapsed;

            return viewModel;
        }   
        #endregion
        #region 基类重写方法
        protected override string GetTitleName()
        {
            return StringParser.Parse("${res:FenviDor.GCodeEditor.gCodeEditor}");
        }

        protected override object CreateView()
        {
            return new ConductorBaseView();
        }

        /// <summary>
        /// Indices 0 to 4 follow the Items.Add order in the constructor; frames not listed here go
        /// to the base class.
        /// </summary>
        protected override object LocateItem([NotNull] TabItemLocationFrame locationFrame)
        {
            if (locationFrame == GCodeEditorLocationTable.NormalInfo)
            {
                return Items[0];
            }
            if (locationFrame == GCodeEditorLocationTable.KeyBoardSettings)
            {
                return Items[1];
            }
            if (locationFrame == GCodeEditorLocationTable.FontSettings)
            {
                return Items[2];
            }
            if (locationFrame == GCodeEditorLocationTable.ExpandPropety)
            {
                return Items[3];
            }
            if (locationFrame == GCodeEditorLocationTable.DisplaySettings)
            {
                return Items[4];
            }
            return base.LocateItem(locationFrame);
        }
        #endregion
    }
}

/*
 * Backs a dialog for choosing which records to clear: RW, recipe, history data and custom
 * registers. The constructor loads ClearRecordSettings from the current project's directory and
 * copies its four flags into bindable properties. OK copies the flags back, saves them to the same
 * path and closes with true. Cancel closes with false without saving, so edits persist only
 * through OK.
 */
namespace FenviDor.Build.Views
{
    using Caliburn.Micro;
    using Torvoto.Services;
    using FenviDor.Project;
    using System.IO;
    using System.Linq.Expressions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Shapes;

    /// <summary>
    /// 清除记录的视图模型
    /// </summary>
    public class ClearRecordViewModel : Screen
    {
        /// <summary>
        /// 清除配置数据
        /// </summary>
        private ClearRecordSettings selectedSettings;

        #region " 属性 "

        private bool isClearRw;
        /// <summary>
        /// 清除 RW
        /// </summary>
        public bool IsClearRw
        {
            get { return isClearRw; }
            set
            {
                // The change notification fires only when the value differs, so assigning the same
                // value raises nothing; the other three flag setters follow the same pattern.
                if (value != this.isClearRw)
                {
                    this.isClearRw = value;
                    this.NotifyOfPropertyChange(() => this.IsClearRw);
                }
            }
        }

        private bool isClearRecipe;
        /// <summary>
        /// 清除 Recipe
        /// </summary>
        public bool IsClearRecipe
        {
            get { return isClearRecipe; }
            set
            {
                if (value != this.isClearRecipe)
                {
                    this.isClearRecipe = value;
                    this.NotifyOfPropertyChange(() => this.IsClearRecipe);
                }
            }
        }

        private bool isClearHistoryData;
        /// <summary>
        /// 清除历史数据
        /// </summary>
        public bool IsClearHistoryData
        {
            get { return isClearHistoryData; }
            set
            {
                if (value != this.isClearHistoryData)
                {
                    this.isClearHistoryData = value;
                    this.NotifyOfPropertyChange(() => this.IsClearHistoryData);
                }
            }
        }

        private bool isClearSpecialReg;
        /// <summary>
        /// 清除自定义寄存器
        /// </summary>
        public bool IsClearSpecialReg
        {
            get { return isClearSpecialReg; }
            set
            {
                if (value != this.isClearSpecialReg)
                {
                    this.isClearSpecialReg = value;
                    this.NotifyOfPropertyChange(() => this.IsClearSpecialReg);
                }
            }
        }

        #endregion

        /// <summary>
        /// Clear Record Model
        /// </summary>
        public ClearRecordViewModel()
        {
            selectedSettings = new ClearRecordSettings();
            // The path is the current project's directory combined with the relative config file
            // name, and OK saves to this same combined path.
            selectedSettings.Load(System.IO.Path.Combine((string)FsProjectService.CurrentProject.ProjectDirectory, ClearRecordSettings.RelativeConfigFileName));

            // Copying through the setters instead of the backing fields notifies bound controls of
            // every loaded flag that differs from the default false.
            IsClearRw = selectedSettings.IsClearRw;
            IsClearRecipe = selectedSettings.IsClearRecipe;
            IsClearHistoryData = selectedSettings.IsClearHistoryData;
            IsClearSpecialReg = selectedSettings.IsClearSpecialReg;
            // The title comes from the ClearRecord resource key through the string parser, so it
            // follows the resource text rather than a fixed string.
            DisplayName = FenviDor.Services.Fs.StringParser.Parse("${res:" + "ClearRecord}");
        }


        /// <summary>
        /// 获取视图
        /// </summary>
        public override object GetView(object context = null)
        {
            // Each call returns a new ClearRecordView instance.
            return new ClearRecordView();
        }

        /// <summary>
        /// 确定
        /// </summary>
        public void OK()
        {
            // The flags are written back into the loaded settings object before saving, so the
            // saved file holds the dialog's current choices.
            selectedSettings.IsClearRw = IsClearRw;
            selectedSettings.IsClearRecipe = IsClearRecipe;
            selectedSettings.IsClearHistoryData = IsClearHistoryData;
            selectedSettings.IsClearSpecialReg = IsClearSpecialReg;
            selectedSettings.Save(System.IO.Path.Combine((string)FsProjectService.CurrentProject.ProjectDirectory, ClearRecordSettings.RelativeConfigFileName));

            // A true result tells the caller the choices were confirmed and saved.
            TryClose(true);
        }

        /// <summary>
        /// 取消
        /// </summary>
        public void Cancel()
        {
            // Nothing is saved here, so flag changes are discarded and the settings file keeps its
            // previous values.
            TryClose(false);
        }
    }
}

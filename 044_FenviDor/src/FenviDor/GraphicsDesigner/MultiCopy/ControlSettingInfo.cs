/*
 * Collects the control-settings objects of a set of designer graphics. CreateFromGraphics goes
 * through the CSLA child data portal, whose Child_Create starts a fresh ComponentInfos list and
 * passes each graphic to GetViewModel. GetViewModel needs an open project. It recognises a fixed
 * set of graphic types and reads each one's settings property. The settings go into the list and
 * into ControlSettings, so that property holds only the most recent match. Graphics of other types
 * are skipped without error.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using Caliburn.Micro;
using Csla;

using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Services;

using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Parts.SwitchChangePart;
using FenviDor.Components.Parts.WindowSelectorPart;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Components.Parts.SlidingPart;
using FenviDor.Components.Parts.RecipePart;
using FenviDor.Components.Parts.SingleSelectorPart;
using FenviDor.Components.Parts.VideoMediaPart;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts;

namespace FenviDor.GraphicsDesigner.MultiCopy
{
    /// <summary>
    /// コントロール設定一括張り付けのコントロール情報
    /// </summary>
    public class ControlSettingInfo
    {
        #region プロパティ
       
        /// <summary>
        /// コントロールの設定情報
        /// </summary>
        public ControlSettingsPropertyInfo ControlSettings { get; set; }
      
        #endregion

        #region メソッド

        /// <summary>
        /// ビューモデルの一覧の取得
        /// </summary>
        public bool GetViewModel(IGraphic graphic,
            List<ControlSettingsPropertyInfo> ValuePairs)
        {
            // Stays true unless the graphic matches none of the types checked below.
            bool result = true;

            // Throws before any type check when no project is open, so even an unsupported graphic
            // fails here instead of returning false; during Child_Create this aborts the whole
            // creation.
            if (HmiServices.ProjectService.CurrentProject == null) throw new ArgumentNullException("project");

            
            // Checks run in this order and the first matching type decides which settings property
            // is read; the value is added as is, even if null, and a null graphic matches no test
            // and reaches the else branch.
            if (graphic is NumericCharInfo)
            {
                ControlSettings = ((NumericCharInfo)graphic).ControlSettingProperty;
                ValuePairs.Add(ControlSettings);
            }
            else if (graphic is SliderInfo)
            {
                ControlSettings = ((SliderInfo)graphic).ControlSettingInfo;
                ValuePairs.Add(ControlSettings);
            }
            else if (graphic is SlidingInfo)
            {
                ControlSettings = ((SlidingInfo)graphic).ControlSettings;
                ValuePairs.Add(ControlSettings);
            }
            else if (graphic is SingleSelectorInfo)
            {
                ControlSettings = ((SingleSelectorInfo)graphic).ControlSettingsProperty;
                ValuePairs.Add(ControlSettings);
            }
            else if (graphic is SwitchChangeInfo)
            {
                ControlSettings = ((SwitchChangeInfo)graphic).ControlSettingsProperty;
                ValuePairs.Add(ControlSettings);
            }
            else if (graphic is SwitchInfo)
            {
                ControlSettings = ((SwitchInfo)graphic).ControlSettingsProperty;
                ValuePairs.Add(ControlSettings);
            }
            else if (graphic is WindowSelectorInfo)
            {
                ControlSettings = ((WindowSelectorInfo)graphic).ControlSettingsProperty;
                ValuePairs.Add(ControlSettings);
            }
            else if (graphic is TableInfo)
            {
                ControlSettings = ((TableInfo)graphic).ControlSettingInfo;
                ValuePairs.Add(ControlSettings);
            }
            else if (graphic is MediaPlayerInfo)
            {
                ControlSettings = ((MediaPlayerInfo)graphic).ControlSettingsProperty;
                ValuePairs.Add(ControlSettings);
            }
            else if (graphic is RecipeDisplayInfo)
            {
                ControlSettings = ((RecipeDisplayInfo)graphic).ControlSettings;
                ValuePairs.Add(ControlSettings);
            }
            else
            {
                // Unsupported graphics leave both ValuePairs and ControlSettings untouched.
                result = false;
            }
            return result;
        }
        #endregion

        #region データポータル
        /// <summary>
        /// Created through the CSLA data portal as a child object, which calls Child_Create
        /// with the items.
        /// </summary>
        internal static ControlSettingInfo CreateFromGraphics(IEnumerable<IGraphic> items)
        {
            return DataPortal.CreateChild<ControlSettingInfo>(items);
        }

        #endregion

        /// <summary>
        /// インスタンスを作成します。
        /// </summary>
        private void Child_Create(IEnumerable<IGraphic> items)
        {
            // Starts from an empty list, so the result holds only entries found among the given
            // items.
            ComponentInfos = new List<ControlSettingsPropertyInfo>();

            foreach (var graphic in items)
            {
                // The boolean result is ignored, so unsupported graphics are dropped silently; for
                // items [SwitchInfo, unsupported, TableInfo] the list ends with two entries and
                // ControlSettings holds the table's settings.
                GetViewModel(graphic, ComponentInfos);
            }

        }

        /// <summary>
        /// ビューモデルの設定の取得 
        /// </summary>
        public List<ControlSettingsPropertyInfo> ComponentInfos
        {
            get
            {
                return _ComponentInfos;
            }
            set
            {
                _ComponentInfos = value;
            }
        }

        /// <summary>
        /// Null until Child_Create runs or a caller assigns it.
        /// </summary>
        private List<ControlSettingsPropertyInfo> _ComponentInfos = null;

    }
}

/*
 * Holds a switch part's property settings: the function flag, the ordered action list, tab order
 * and map key. It converts them to and from SwitchPropertyInfoDto. Load builds a new model from a
 * DTO, turning each action DTO into the action model that matches its concrete type. Save writes
 * the settings back, creating a new DTO of the matching type for each action model. Both
 * directions handle the same six action kinds in the same order, so adding a kind means extending
 * both chains.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.BitFun;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.DataTransfer;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.FormulaTransfer;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.KeyFun;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WindowFun;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty
{
    /// <summary>
    /// 开关属性model
    /// </summary>
    [Serializable]
    public class SwitchPropertyModel : ModelBaseModel, ISwitchPropertyModel
    {
        #region properties

        /// <summary>
        /// 功能
        /// </summary>
        public bool SwitchFunctionIsEnabled { get; set; }
        
        /// <summary>
        /// The explicit interface view returns the same list instance typed as the interface, so
        /// callers see live contents; it is null when ActionList is null.
        /// </summary>
        IEnumerable<ISwitchActionListItemBaseModel> ISwitchPropertyModel.ActionList
        {
            get { return ActionList; }
        }
        /// <summary>
        /// 操作列表
        /// </summary>
        public List<SwitchActionListItemBaseModel> ActionList { get; set; }

        /// <summary>
        /// Tab键切换
        /// </summary>
        public bool TabOrderIsEnabled { get; set; }

        /// <summary>
        /// Tab键切换分类
        /// </summary>
        public int TabOrder { get; set; }

        /// <summary>
        /// 快捷键
        /// </summary>
        public bool MapkeyIsEnabled { get; set; }

        /// <summary>
        /// 快捷键
        /// </summary>
        public int Mapkey { get; set; }
        #endregion

        #region ctor

        #endregion

        #region static Load

        /// <summary>
        /// 加载dto转换成model
        /// </summary>
        /// <param name="switchPropertyInfoDto"></param>
        /// <returns></returns>
        [NotNull]
        public static SwitchPropertyModel Load(SwitchPropertyInfoDto switchPropertyInfoDto)
        {
            // A null DTO is rejected before any model is created.
            if (switchPropertyInfoDto == null) throw new ArgumentNullException("switchPropertyInfoDto");
            var model = new SwitchPropertyModel();
            model.LoadCore(switchPropertyInfoDto);
            return model;
        }
        private void LoadCore(SwitchPropertyInfoDto switchPropertyInfoDto)
        {
            SwitchFunctionIsEnabled = switchPropertyInfoDto.SwitchFunctionIsEnabled;
            // When the DTO has no action list, ActionList stays null rather than empty, and a
            // later Save then leaves the DTO's list untouched.
            if (switchPropertyInfoDto.ActionList != null)
            {
                // The capacity is taken from the DTO count, but the final list can be shorter
                // because entries of unrecognised types are skipped.
                ActionList = new List<SwitchActionListItemBaseModel>(switchPropertyInfoDto.ActionList.Count);
                foreach (var item in switchPropertyInfoDto.ActionList)
                {
                    // Type tests run in this order and the first match wins. A DTO that is none of
                    // the six types is dropped without error, so three DTOs with one unknown type
                    // give a list of two.
                    if (item is SwitchFormulaTransferInfoDto)
                    {
                        ActionList.Add(SwitchFormulaTransferModel.Load(item as SwitchFormulaTransferInfoDto));
                    }
                    else if (item is SwitchDataTransferInfoDto)
                    {
                        ActionList.Add(SwitchDataTransferModel.Load(item as SwitchDataTransferInfoDto));
                    }
                    else if (item is SwitchBitFuncInfoDto)
                    {
                        ActionList.Add(SwitchBitFuncModel.Load(item as SwitchBitFuncInfoDto));
                    }
                    else if (item is SwitchFKeyFuncInfoDto)
                    {
                        ActionList.Add(SwitchFKeyFuncModel.Load(item as SwitchFKeyFuncInfoDto));
                    }
                    else if (item is SwitchWindowFuncInfoDto)
                    {
                        ActionList.Add(SwitchWindowFuncModel.Load(item as SwitchWindowFuncInfoDto));
                    }
                    else if (item is SwitchWordFuncInfoDto)
                    {
                        ActionList.Add(SwitchWordFuncModel.Load(item as SwitchWordFuncInfoDto));
                    }
                }
            }
            // Tab order and map key values are copied even when their enable flags are false, so
            // they are kept through a load while disabled.
            TabOrderIsEnabled = switchPropertyInfoDto.TabOrderIsEnabled;
            TabOrder = switchPropertyInfoDto.TabOrder;
            MapkeyIsEnabled = switchPropertyInfoDto.MapkeyIsEnabled;
            Mapkey = switchPropertyInfoDto.Mapkey;
        }
        #endregion

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="switchPropertyInfoDto"></param>
        public void Save(SwitchPropertyInfoDto switchPropertyInfoDto)
        {
            // Save fills the caller's DTO in place instead of returning a new one.
            if (switchPropertyInfoDto == null) throw new ArgumentNullException("switchPropertyInfoDto");
            switchPropertyInfoDto.SwitchFunctionIsEnabled = SwitchFunctionIsEnabled;
            // A null ActionList writes nothing to the DTO's list, leaving whatever it already
            // held.
            if (ActionList != null)
            {
                // An existing DTO list is appended to, not cleared, so any entries it already
                // holds stay ahead of the ones added here.
                if (switchPropertyInfoDto.ActionList == null)
                    switchPropertyInfoDto.ActionList = new List<SwitchActionListItemBaseDto>(ActionList.Count);
                foreach (var item in ActionList)
                {
                    // Each model gets a fresh DTO of its own kind, which the model's Save fills
                    // before it is appended, keeping list order. Models of any other type are
                    // skipped.
                    if (item is SwitchFormulaTransferModel)
                    {
                        var dto = new SwitchFormulaTransferInfoDto();
                        (item as SwitchFormulaTransferModel).Save(dto);
                        switchPropertyInfoDto.ActionList.Add(dto);
                    }
                    else if (item is SwitchDataTransferModel)
                    {
                        var dto = new SwitchDataTransferInfoDto();
                        (item as SwitchDataTransferModel).Save(dto);
                        switchPropertyInfoDto.ActionList.Add(dto);
                    }
                    else if (item is SwitchBitFuncModel)
                    {
                        var dto = new SwitchBitFuncInfoDto();
                        (item as SwitchBitFuncModel).Save(dto);
                        switchPropertyInfoDto.ActionList.Add(dto);
                    }
                    else if (item is SwitchFKeyFuncModel)
                    {
                        var dto = new SwitchFKeyFuncInfoDto();
                        (item as SwitchFKeyFuncModel).Save(dto);
                        switchPropertyInfoDto.ActionList.Add(dto);
                    }
                    else if (item is SwitchWindowFuncModel)
                    {
                        var dto = new SwitchWindowFuncInfoDto();
                        (item as SwitchWindowFuncModel).Save(dto);
                        switchPropertyInfoDto.ActionList.Add(dto);
                    }
                    else if (item is SwitchWordFuncModel)
                    {
                        var dto = new SwitchWordFuncInfoDto();
                        (item as SwitchWordFuncModel).Save(dto);
                        switchPropertyInfoDto.ActionList.Add(dto);
                    }
                }
            }
            // The scalar settings are written after the list, whether or not ActionList was null.
            switchPropertyInfoDto.TabOrderIsEnabled = TabOrderIsEnabled;
            switchPropertyInfoDto.TabOrder = TabOrder;
            switchPropertyInfoDto.MapkeyIsEnabled = MapkeyIsEnabled;
            switchPropertyInfoDto.Mapkey = Mapkey;
        }
    }
}

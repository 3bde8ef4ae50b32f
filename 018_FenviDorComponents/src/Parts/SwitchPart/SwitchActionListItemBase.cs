/*
 * Abstract base for an item in a switch's action list, with T being the concrete derived type that
 * is handed on to XmlModelBase. Derived classes supply the action and function types, the full and
 * shortened description texts, and UpdateContent, which refreshes the description shown in the
 * main view. The data portal hooks take a SwitchActionListItemBaseDto and refuse a null one.
 */
namespace FenviDor.Components.Parts.SwitchPart
{
    using System;
    using FenviDor.Hmi.Components.Parts.SwitchPart;
    using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions;
    using FenviDor.Model;

    /// <summary>
    /// 操作基类
    /// </summary>
    [Serializable]
    public abstract class SwitchActionListItemBase<T> : XmlModelBase<T>, ISwitchActionListItem, ISwitchActionListItemBaseModel where T : SwitchActionListItemBase<T>
    {
        #region public properties
        /// <summary>
        /// 动作类型
        /// </summary>
        public abstract SwitchActionType Action { get; set; }

        /// <summary>
        /// 功能类型
        /// </summary>
        public abstract SwitchFunctionType Function { get; set; }
        #endregion
        #region XaxiableContent/ViewShapeContent(used for view name)
        /// <summary>
        ///  操作说明
        /// </summary>
        public abstract string Content { get; set; }

        /// <summary>
        /// 缩短的操作说明
        /// </summary>
        public abstract string ShortContent { get; set; }

        /// <summary>
        /// 更新操作描述,用于主界面显示
        /// </summary>
        public abstract void UpdateContent();
        #endregion

        #region  Child Data Portal
        [System.Reflection.Obfuscation]
        protected void Child_Fetch(SwitchActionListItemBaseDto switchActionListItemBaseDto)
        {
            // A null DTO throws before the property-check bypass is entered, so nothing is
            // assigned from it.
            if (switchActionListItemBaseDto == null)
                throw new ArgumentNullException("switchActionListItemBaseDto");
            using (BypassPropertyChecks)
            {

            }
        }

        public void Save(SwitchActionListItemBaseDto switchActionListItemBaseDto)
        {
            // A null DTO throws ArgumentNullException at once, before anything is written.
            if (switchActionListItemBaseDto == null)
                throw new ArgumentNullException("switchActionListItemBaseDto");

        }
        #endregion
    }
}

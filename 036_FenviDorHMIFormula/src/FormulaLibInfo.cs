/*
 * Groups the recipes of one project in a single FormulaCollection, which is loaded from the
 * project location and saved as a unit.
 */
using System;
using System.Linq.Expressions;
using Csla;
using Csla.Core;
using FenviDor.Hmi.Formula;
using FenviDor.Model;

namespace FenviDor.HMI.Formula
{
    /// <summary>
    /// 配方库信息
    /// </summary>
    [Serializable]
    public class FormulaLibInfo : XmlModelBase<FormulaLibInfo>
    {
        #region Consts: 相对目录

        /// <summary>
        /// 配方文件的相对目录
        /// </summary>
        public const string RelativeDir = @"HMI\System\Recipe\";

        #endregion

        #region 属性: 配方集合

        /// <summary>
        /// 配方集合
        /// </summary>
        public static readonly PropertyInfo<FormulaCollection> FormulasProperty =
            RegisterProperty<FormulaCollection>(c => c.Formulas, RelationshipTypes.Child);

        /// <summary>
        /// 配方集合
        /// </summary>
        public FormulaCollection Formulas
        {
            get { return GetProperty(FormulasProperty); }
            private set { SetProperty(FormulasProperty, value); }
        }

        #endregion

        #region 构成

        private FormulaLibInfo()
        { }
        #endregion

        #region 载入

        public static FormulaLibInfo Load(string projectLocation)
        {
            // Goes through the data portal to Child_Fetch, which sets Formulas with LoadProperty
            // so a freshly loaded library is not marked dirty.
            return Csla.DataPortal.FetchChild<FormulaLibInfo>(projectLocation);
        }

        protected void Child_Fetch(string projectLocation)
        {
            LoadProperty(FormulasProperty, FormulaCollection.Load(projectLocation));
        }
        #endregion

        #region 保存

        protected override void Child_Update()
        {
            // The base update runs first, then the collection's own Save writes the recipes.
            base.Child_Update();
            SaveInternal();
        }

        private void SaveInternal()
        {
            Formulas.Save();
        }

        public override FormulaLibInfo Save()
        {
            // Public entry point that hands saving to the base SaveCore and returns its result.
            return base.SaveCore();
        }
        #endregion


    }
}

/*
 * Holds a project's macros under one object. Load reaches Child_Fetch through the data portal.
 * Child_Fetch records the project location and loads a MacroCollection for it. Saving this object
 * saves the collection through Child_Update. DeleteMacroInfo logs the deletion by macro type and
 * then passes it to the collection, which deletes the file straight away.
 */
using System;
using Csla;
using FenviDor.Hmi.Macro;
using FenviDor.Model;
using FenviDor.Utility;

namespace FenviDor.Macro
{
    [Serializable]
    public class MacroLibInfo : ModelBase<MacroLibInfo>
    {
        /// <summary>
        /// Matches the folder literal that MacroCollection.Child_Fetch combines with the project
        /// location, so the two must change together.
        /// </summary>
        public const string RelativeDir = @"HMI\Macro\";

        public static readonly PropertyInfo<MacroCollection> MacrosProperty =
            RegisterProperty<MacroCollection>(c => c.Macros);

        public MacroCollection Macros
        {
            get
            {
                return GetProperty(MacrosProperty);
            }
            set
            {
                SetProperty(MacrosProperty, value);
            }
        }

        public static readonly PropertyInfo<string> ProjectLocationProperty =
            RegisterProperty<string>(c => c.ProjectLocation);

        public string ProjectLocation
        {
            get
            {
                return GetProperty(ProjectLocationProperty);
            }

            set
            {
                SetProperty(ProjectLocationProperty, value);
            }
        }

        #region ctor

        private MacroLibInfo()
        {
        }

        #endregion  

        #region public Method

        public static MacroLibInfo Load(string projectLocation)
        {
            return DataPortal.FetchChild<MacroLibInfo>(projectLocation);
        }

        protected void Child_Fetch(string projectLocation)
        {
            using (BypassPropertyChecks)
            {
                ProjectLocation = projectLocation;
                Macros = MacroCollection.Load(projectLocation);
            }
        }
        #region Pulic Method overrides
        /// <summary>
        /// Saving runs the base update first and then the collection's Save, which writes or
        /// deletes each macro file.
        /// </summary>
        protected override void Child_Update()
        {
            //如果数据有所更改，则保存
            base.Child_Update();

            SaveInternal();
        }
        /// <summary>
        /// 保存功能，统一将文件的保存在MacroCollection中实现。
        /// </summary>
        private void SaveInternal()
        {
            Macros.Save();
        }
        public override MacroLibInfo Save()
        {
            return base.SaveCore();
        }
        #endregion
        /// <summary>
        /// 要删除的记录
        /// </summary>
        /// <param name="info">要删除的记录</param>
        /// <returns>是否删除成功</returns>
        public bool DeleteMacroInfo(MacroInfo info)
        {
            // Only CommonMacro and SubMacro deletions are logged. Any other type is deleted
            // without a log entry.
            if (info.MacroType == MacroType.CommonMacro)
            {
                PerfLog.AddPerfLog("Delete Common Macro: " + info.UniqueId, LogType.PerfLog);
            }
            else if (info.MacroType == MacroType.SubMacro)
            {
                PerfLog.AddPerfLog("Delete Sub Macro: " + info.UniqueId, LogType.PerfLog);
            }
            // The file goes at once and the item leaves the deleted list, so a later Save does not
            // touch it again. The method always returns true.
            Macros.DeleteMacro(info);
            return true;
        }

        #endregion
    }
}

/*
 * Loads every macro file in a project into a list of MacroInfo children and keeps that list in
 * step with the disk. Load goes through the data portal to Child_Fetch. Child_Fetch records the
 * project location, creates the macro folder if needed, and reads each matching file as a child.
 * MacroNameExist supports the name rule of MacroInfo. DeleteMacro removes a saved macro's file
 * straight away instead of leaving that to a later Save.
 */
using System;
using System.IO;
using Csla;
using FenviDor.Model;

namespace FenviDor.Macro
{
    [Serializable]
    public class MacroCollection : ModelListBase<MacroCollection, MacroInfo>
    {
        #region ctor
        private MacroCollection()
        {
        }
        #endregion
        #region casl Property
        /// <summary>
        /// Gets the project location.
        /// </summary>
        /// <value>The project location.</value>
        public string ProjectLocation { get; private set; }
        #endregion
        #region public Method

        public static MacroCollection Load(string projectLocation)
        {
            return DataPortal.FetchChild<MacroCollection>(projectLocation);
        }

        /// <summary>
        /// Childrens the fetch.
        /// </summary>
        /// <param name="projectLocation">The project location.</param>
        protected void Child_Fetch(string projectLocation)
        {
            ProjectLocation = projectLocation;
            //宏配置文件位置
            string macroDir = Path.Combine(projectLocation, "HMI\\Macro\\");
            //如果路径不存在
            if (!Directory.Exists(macroDir))
            {
                Directory.CreateDirectory(macroDir);
            }
            //从宏配置文件路径中，找到文件路径下的所有以。cfg为后缀的文件 工程中的宏文件
            string[] macroLibFiles = Directory.GetFiles(macroDir, "*" + FenviDor.Hmi.Macro.Const.MacroFileExtension,
                                                        SearchOption.TopDirectoryOnly);
            // List-changed events are turned off while loading, so listeners see one finished list
            // instead of one event per file. The finally block turns them back on even if reading
            // a file throws.
            try
            {
                base.RaiseListChangedEvents = false;
                foreach (string file in macroLibFiles)
                {
                    // Keeps only files whose text from the last dot onward equals the extension
                    // exactly (ordinal, case-sensitive). The search pattern can match more
                    // loosely, for example by ignoring case.
                    if (file.Substring(file.LastIndexOf(".")) == FenviDor.Hmi.Macro.Const.MacroFileExtension)
                    {
                        Add(MacroInfo.FetchAsChild(file));
                    }
                }
            }
            finally
            {
                base.RaiseListChangedEvents = true;
            }
        }

        public override MacroCollection Save()
        {
            return base.SaveCore();
        }

        public bool MacroNameExist(MacroInfo macro)
        {
            //Name已存在，返回true
            foreach (MacroInfo item in this)
            {
                // Another item with the same name counts as a clash. The macro itself, matched by
                // UniqueId, never does, so re-checking an unchanged name passes.
                if (item.Name == macro.Name && item.UniqueId != macro.UniqueId)
                    return true;
            }
            return false;
        }

        public void DeleteMacro(MacroInfo item)
        {
            //如果不是新建的，则删除硬盘上的文件
            if (!item.IsNew)
            {
                // Only a macro that is not new has a file on disk. A missing folder is ignored, so
                // the item is still removed from the list below.
                try
                {
                    File.Delete(item.FileName);
                }
                catch (DirectoryNotFoundException)
                {
                }
                
            }
                
            Remove(item);
            //从已删除的列表中去除
            var index = DeletedList.IndexOf(item);
            if (index >= 0)
            {
                DeletedList.RemoveAt(index);
            }
        }
        #endregion
    }
}

/*
 * Binds a model to an XML file path and maps the CSLA child lifecycle onto the file system:
 * creating or fetching sets FileName, insert writes a new file, update rewrites an existing one,
 * and delete removes it. Derived classes do the writing through Save(string).
 */
using Csla;
using System;
using System.Reflection;
using System.Windows;

namespace FenviDor.Model
{
    /// <summary>
    /// 基于XML文件的模型基类。
    /// </summary>
    [Serializable]
    public abstract class XmlFileModelBase<T> : XmlModelBase<T> where T : XmlFileModelBase<T>
    {
        /// <summary>
        /// 获取文件名。
        /// </summary>
        public string FileName { get; protected set; }

        /// <summary>
        /// The choice rests on file existence: a missing path yields a new object bound to that
        /// name, and an existing file is fetched.
        /// </summary>
        public static T TryLoadAsChild(string fileName)
        {
            if (!System.IO.File.Exists(fileName))
                return CreateAsChild(fileName);
            return FetchAsChild(fileName);
        }

        /// <summary>
        /// The check runs first, so a missing file surfaces as FileNotFoundException before the
        /// data portal is called.
        /// </summary>
        public static T FetchAsChild(string fileName)
        {
            if (!System.IO.File.Exists(fileName))
                throw new System.IO.FileNotFoundException("指定文件不存在。", fileName);
            return DataPortal.FetchChild<T>(fileName);
        }

        public static T CreateAsChild(string fileName)
        {
            return DataPortal.CreateChild<T>(fileName);
        }

        [System.Reflection.Obfuscation]
        protected virtual void Child_Fetch(string fileName)
        {
            FileName = fileName;
        }

        /// <summary>
        /// FileName is set before the parameterless Child_Create, so derived initialization can
        /// already read it.
        /// </summary>
        protected virtual void Child_Create(string fileName)
        {
            FileName = fileName;
            Child_Create();
        }

        public void UpdateFileName(string fileName)
        {
            FileName = fileName;
        }

        public override T Save()
        {
            return SaveCore();
        }

        /// <summary>
        /// Writes to the given path; this method itself leaves FileName unchanged.
        /// </summary>
        public void SaveToFile(string fileName)
        {
            SaveToFileInternal(fileName);
        }

        private void SaveToFileInternal(string fileName)
        {
            Save(fileName);
        }

        protected abstract void Save(string fileName);

        /// <summary>
        /// Insert refuses to overwrite: an existing file throws before children are cascaded or
        /// anything is written.
        /// </summary>
        protected override void Child_Insert()
        {
            base.Child_Insert();
            if (System.IO.File.Exists(FileName))
                throw new System.InvalidOperationException("文件【" + FileName + "】已经存在,添加失败。");
            ModelHelper.CascadeUpdateChild(this);
            SaveToFileInternal(FileName);
        }

        /// <summary>
        /// Update requires the file to exist, cascades child updates, then rewrites the whole file.
        /// </summary>
        protected override void Child_Update()
        {
            base.Child_Update();
            if (!System.IO.File.Exists(FileName))
                throw new System.InvalidOperationException("文件【" + FileName + "】不存在,修改失败。");
            ModelHelper.CascadeUpdateChild(this);
            SaveToFileInternal(FileName);
        }

        /// <summary>
        /// Children are cascaded before the file itself is deleted.
        /// </summary>
        protected override void Child_DeleteSelf()
        {
            base.Child_DeleteSelf();
            if (!System.IO.File.Exists(FileName))
                throw new System.InvalidOperationException("文件【" + FileName + "】不存在,删除失败。");
            ModelHelper.CascadeUpdateChild(this);
            System.IO.File.Delete(FileName);
        }
    }
}

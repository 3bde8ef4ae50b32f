/*
 * Builds a child list of component entries by reading every "*.cfg" file in one folder, each
 * loaded through ComponentInfo.FetchAsChild.
 */
using System;
using System.IO;
using Csla;
using FenviDor.Model;

namespace FenviDor.ComponentLibrary
{
    [Serializable]
    public class ComponentCollection : XmlModelList<ComponentCollection, ComponentInfo>
    {
        private ComponentCollection()
        {
        }

        /// <summary>
        /// Create ComponentCollection as child
        /// </summary>
        /// <returns>ComponentCollection</returns>
        public static ComponentCollection CreateAsChild()
        {
            return DataPortal.CreateChild<ComponentCollection>();
        }

        /// <summary>
        /// 从全路径对应的目录读取ComponentInfo
        /// </summary>
        /// <param name="dir">ComponentInfo文件所在的根目录</param>
        /// <returns>ComponentCollection</returns>
        public static ComponentCollection Load(string dir)
        {
            ComponentCollection coll = CreateAsChild();
            // The parent directory of the given path is searched, not the path itself. Callers
            // pass a category file path such as ".../Components/A/Category.cat", so the ".cfg"
            // files beside it in folder A are read, without subfolders.
            var files = Directory.GetFiles(Path.GetDirectoryName(dir), "*.cfg", SearchOption.TopDirectoryOnly);
            foreach (var file in files)
            {
                coll.Add(ComponentInfo.FetchAsChild(file));
            }
            return coll;
        }
    }
}

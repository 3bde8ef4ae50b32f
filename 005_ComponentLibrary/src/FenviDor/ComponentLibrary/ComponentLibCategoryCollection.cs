/*
 * Loads the list of component categories from a library folder, treating each immediate subfolder
 * as one category whose data sits in its Category.cat file. Subfolders are taken oldest first by
 * creation time. When the folder is missing or has no subfolders, a single default category named
 * from a resource string is added instead.
 */
using System;
using System.Collections;
using System.IO;
using Csla;
using Torvoto.Core;
using FenviDor.Model;
using ICSharpCode.Core;

namespace FenviDor.ComponentLibrary
{
    [Serializable]
    public class ComponentLibCategoryCollection : XmlModelList<ComponentLibCategoryCollection, ComponentLibCategoryInfo>
    {
        private ComponentLibCategoryCollection()
        {
        }

        /// <summary>
        /// Create ComponentLibCategoryCollection as child
        /// </summary>
        /// <returns>ComponentLibCategoryCollection</returns>
        public static ComponentLibCategoryCollection CreateAsChild()
        {
            return DataPortal.CreateChild<ComponentLibCategoryCollection>();
        }

        /// <summary>
        /// 检索一个指定组件文件目录中组件分类列表
        /// </summary>
        /// <param name="dir">组件文件目录。</param>
        /// <returns>LibCategoryCollection</returns>
        /// <remarks>每个子目录对应一个组件分类</remarks>
        public static ComponentLibCategoryCollection Load(string dir)
        {
            ComponentLibCategoryCollection coll = CreateAsChild();
            if (Directory.Exists(dir))
            {
                // Sorting by creation time keeps categories in the order they were made. For
                // example, a folder created first is listed first regardless of its name.
                var subDirs = new DirectorySort().GetDirectories(dir);
                foreach (var subDir in subDirs)
                {
                    string file = Path.Combine(subDir.FullName,
                                               ComponentLibCategoryInfo.RelativeFileName);
                    coll.Add(ComponentLibCategoryInfo.FetchAsChild(file));
                }

                // An existing but empty folder still gets the default category, so the returned
                // list is never empty.
                if (subDirs != null && subDirs.Length == 0)
                {
                    coll.AddNew().Name = StringParser.Parse("${res:FenviDor.CombinationBrowser.CombinationBrowser.UserComponentLib}");
                }
            }
            else
            {
                coll.AddNew().Name = StringParser.Parse("${res:FenviDor.CombinationBrowser.CombinationBrowser.UserComponentLib}");
            }
            return coll;
        }

        /// <summary>
        /// 自定义比较器
        /// </summary>
        private class DirectoryComparer : IComparer
        {
            /// <summary>
            /// 按创建时间的比较方式
            /// </summary>
            /// <param name="o1">第一个比较对象</param>
            /// <param name="o2">第二个比较对象</param>
            /// <returns>比较结果</returns>
            int IComparer.Compare(Object o1, Object o2)
            {
                var s1 = o1 as DirectoryInfo;
                var s2 = o2 as DirectoryInfo;
                // Both arguments are expected to be DirectoryInfo. An ascending CreationTime
                // comparison puts older folders first.
                return s1.CreationTime.CompareTo(s2.CreationTime);
            }
        }

        /// <summary>
        /// 使用自定义排序
        /// </summary>
        private class DirectorySort
        {
            public DirectoryInfo[] GetDirectories(string path)
            {
                // Only immediate subfolders are returned, sorted in place with DirectoryComparer.
                var fifo = new DirectoryInfo(path);
                var s = fifo.GetDirectories();
                var ifc = new DirectoryComparer();
                Array.Sort(s, ifc);
                return s;
            }
        }
    }
}

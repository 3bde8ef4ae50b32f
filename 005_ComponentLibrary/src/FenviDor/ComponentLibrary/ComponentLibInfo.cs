/*
 * Project-level model for the component library, kept under HMI\Lib\Components inside the project
 * directory with one subfolder per category. Loading hands that folder to
 * ComponentLibCategoryCollection.Load. Saving rewrites each category folder, handles renames by
 * matching stored Ids, and removes folders whose names no longer match any category. FindGraphics
 * searches the graphics of the components in every category.
 */
using System;
using System.IO;
using System.Linq;
using Csla;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.GraphicsDesign;
using FenviDor.Model;
using FenviDor.Asynchronous;
using FenviDor.Utility;

namespace FenviDor.ComponentLibrary
{
    [Serializable]
    public class ComponentLibInfo : ProjectModelBase<ComponentLibInfo>
    {
      /// <summary>
      /// Gets the value of the <see cref="Category"/> property.
      /// </summary>    
      public static readonly PropertyInfo<ComponentLibCategoryCollection> CategoryProperty = RegisterProperty<ComponentLibCategoryCollection>(c => c.Category, RelationshipTypes.Child);

      /// <summary>
      /// 组件相对路径 "...../HMI/Lib/Components"
      /// </summary>
      public const string RelativeFileName = "HMI\\Lib\\Components";

      private ComponentLibInfo()
      {}

      public ComponentLibCategoryCollection Category
      {
        get { return GetProperty(CategoryProperty); }
        private set { SetProperty(CategoryProperty, value); }
      }

      protected override void DoLoad(IProgressMonitor progressMonitor)
      {
          base.DoLoad(progressMonitor);
          using (BypassPropertyChecks)
          {
              var dir = Path.Combine(ProjectDirectory, RelativeFileName);
              Category = ComponentLibCategoryCollection.Load(dir);
          }
      }

      /// <summary>
      /// 保存组件信息
      /// </summary>
      protected override void DoSave()
      {
          base.DoSave();
          var dir = Path.Combine(ProjectDirectory, RelativeFileName);
          if (!Directory.Exists(dir))
          {
              Directory.CreateDirectory(dir);
          }
          // Each category is saved in turn. Before writing, existing folders are scanned for a
          // Category.cat with the same Id but another name, which marks a rename.
          foreach (var category in Category)
          {
              //1.处理目录重命名的情况
              //1.a 原目录中与要重命名的目录ID相同
              string[] dirs = Directory.GetDirectories(dir);
              foreach (var s in dirs)
              {
                  string file = Path.Combine(s, ComponentLibCategoryInfo.RelativeFileName);
                  if (File.Exists(file))
                  {
                      var oldCat = ComponentLibCategoryInfo.FetchAsChild(file);
                      if (oldCat.Id == category.Id && oldCat.Name != category.Name)
                      {
                          // The old folder is located by its stored name, so this relies on folder
                          // names matching category names. For example, Id X stored as "Pumps" but
                          // now named "Valves" moves Components\Pumps to Components\Valves.
                          string oldDir = Path.Combine(dir, oldCat.Name);
                          string newDir = Path.Combine(dir, category.Name);
                          Directory.Move(oldDir, newDir);
                          break;
                      }
                  }
              }             
              //2.文档保存
              //2.1 创建与分类名相同目录
              string catDir = Path.Combine(dir, category.Name);
              if (!Directory.Exists(catDir))
              {
                  Directory.CreateDirectory(catDir);
              }
              //2.2 创建或保存分类文档
              string catFile = Path.Combine(catDir, ComponentLibCategoryInfo.RelativeFileName);
              // The category file is rewritten first. Then every .cfg file in the folder is
              // deleted and one file per current component is written as Name.cfg, so removed
              // components disappear and renamed ones get new file names.
              category.SaveToFile(catFile);
              //2.2 先删除目录下的所有组件文档,再重新创建所有的组件文件
              var componentFiles = Directory.GetFiles(catDir, "*.cfg");
              if (componentFiles.Length > 0)
              {
                  foreach (var file in componentFiles)
                  {
                      File.Delete(file);
                  }
              }
              foreach (var component in category.Components)
              {
                  string componentFile = Path.Combine(catDir, component.Name);
                  component.SaveToFile(componentFile + ".cfg");
              }
          }
          //把已经不存在的分类目录删除
          foreach (string subDir in Directory.GetDirectories(dir))
          {
              // Leftover folders are matched by name only: any subfolder whose name equals no
              // category's Name is deleted with all its contents.
              var oneDir = Path.GetFileName(subDir);
              var cat = Category.FirstOrDefault(c => c.Name == oneDir);
              if (cat == null)
              {
                  Directory.Delete(subDir, true);
              }
          }
      }

      /// <summary>
      /// 重图素库中查询指定图素标识的图素，它的类型必须是指定的类型
      /// </summary>
      /// <param name="id">图素ID。</param>
      /// <param name="graphicsType">期望的图素类型。</param>
      /// <returns>查询到的图素。如果不存在或非期望类型则返回null。</returns>
      public IGraphic FindGraphics(Guid id, Type graphicsType)
      {
          // Components are visited category by category in list order, and the first non-null
          // result from a component's Graphic.FindGraphics is returned. The method returns null
          // when nothing matches.
          return Category.SelectMany(cat => cat.Components, (cat, component) => component.Graphic.FindGraphics(id, graphicsType))
              .FirstOrDefault(result => result != null);
      }
    }
}

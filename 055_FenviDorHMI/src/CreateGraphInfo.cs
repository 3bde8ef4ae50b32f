using System;
using System.IO;
using Csla;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.Model;
using ICSharpCode.Core;

namespace FenviDor.HMI
{
    /// <summary>
    /// 新建、重命名或收藏图形时填写的名称与尺寸。
    /// 名称必填、须是合法的目录名；除非 EnableTheSameName，当前分类目录下不能已有同名图形（重命名时原名除外）。
    /// </summary>
    [Serializable]
    public class CreateGraphInfo : ModelBase<CreateGraphInfo>
    {
        public static readonly PropertyInfo<string> NameProperty = RegisterProperty<string>(c => c.Name);
        public static readonly PropertyInfo<string> OldNameProperty = RegisterProperty<string>(c => c.OldName);
        public static readonly PropertyInfo<string> CurrentCategoryDirProperty = RegisterProperty<string>(c => c.CurrentCategoryDir);
        public static readonly PropertyInfo<bool> EnableTheSameNameProperty = RegisterProperty<bool>(c => c.EnableTheSameName);
        public static readonly PropertyInfo<double> WidthProperty = RegisterProperty<double>(c => c.Width);
        public static readonly PropertyInfo<double> HeightProperty = RegisterProperty<double>(c => c.Height);
        public static readonly PropertyInfo<int> StatusCountProperty = RegisterProperty<int>(c => c.StatusCount);
        public static readonly PropertyInfo<bool> IsFromCategoryProperty = RegisterProperty<bool>(c => c.IsFromCategory);

        public string Name
        {
            get { return GetProperty(NameProperty); }
            set { SetProperty(NameProperty, value); }
        }

        public string OldName
        {
            get { return GetProperty(OldNameProperty); }
            set { SetProperty(OldNameProperty, value); }
        }

        public string CurrentCategoryDir
        {
            get { return GetProperty(CurrentCategoryDirProperty); }
            set { SetProperty(CurrentCategoryDirProperty, value); }
        }

        public bool EnableTheSameName
        {
            get { return GetProperty(EnableTheSameNameProperty); }
            set { SetProperty(EnableTheSameNameProperty, value); }
        }

        public double Width
        {
            get { return GetProperty(WidthProperty); }
            set { SetProperty(WidthProperty, value); }
        }

        public double Height
        {
            get { return GetProperty(HeightProperty); }
            set { SetProperty(HeightProperty, value); }
        }

        public int StatusCount
        {
            get { return GetProperty(StatusCountProperty); }
            set { SetProperty(StatusCountProperty, value); }
        }

        public bool IsFromCategory
        {
            get { return GetProperty(IsFromCategoryProperty); }
            set { SetProperty(IsFromCategoryProperty, value); }
        }

        public static CreateGraphInfo CreateAsChild()
        {
            return DataPortal.CreateChild<CreateGraphInfo>();
        }

        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                Name = string.Empty;
                Width = 100;
                Height = 100;
                StatusCount = 1;
            }
            base.Child_Create();
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            BusinessRules.AddRule(new Dependency(CurrentCategoryDirProperty, NameProperty));
            BusinessRules.AddRule(new Dependency(EnableTheSameNameProperty, NameProperty));

            BusinessRules.AddRule(new Lambda(NameProperty, context =>
            {
                var target = (CreateGraphInfo)context.Target;
                var name = target.ReadProperty(NameProperty);
                if (string.IsNullOrWhiteSpace(name))
                {
                    context.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.CreateGraphInfo.NameRequired}"));
                    return;
                }
                if (!FileUtility.IsValidDirectoryEntryName(name) || name != name.Trim())
                {
                    context.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.CreateGraphInfo.NotValidName}"));
                    return;
                }
                var dir = target.ReadProperty(CurrentCategoryDirProperty);
                bool isOldName = string.Equals(name, target.ReadProperty(OldNameProperty), StringComparison.OrdinalIgnoreCase);
                if (!target.ReadProperty(EnableTheSameNameProperty) && !isOldName && !string.IsNullOrEmpty(dir)
                    && File.Exists(Path.Combine(dir, name + GraphLibraryPaths.GraphFileExtension)))
                {
                    context.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.CreateGraphInfo.NameExists}"));
                }
            }));

            BusinessRules.AddRule(new Lambda(WidthProperty, context =>
            {
                if (((CreateGraphInfo)context.Target).ReadProperty(WidthProperty) <= 0)
                {
                    context.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.CreateGraphInfo.SizeMustBePositive}"));
                }
            }));

            BusinessRules.AddRule(new Lambda(HeightProperty, context =>
            {
                if (((CreateGraphInfo)context.Target).ReadProperty(HeightProperty) <= 0)
                {
                    context.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.CreateGraphInfo.SizeMustBePositive}"));
                }
            }));

            BusinessRules.AddRule(new Lambda(StatusCountProperty, context =>
            {
                if (((CreateGraphInfo)context.Target).ReadProperty(StatusCountProperty) < 1)
                {
                    context.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.CreateGraphInfo.StatusCountAtLeastOne}"));
                }
            }));
        }

        /// <summary>
        /// Runs every rule again, e.g. after the category directory's content changed.
        /// </summary>
        public void CheckRules()
        {
            BusinessRules.CheckRules();
        }
    }
}

/*
 * A CSLA business object that holds the new-project wizard's choices: the selected child wizard,
 * the project name and the target folder. Its rules check that a child wizard is chosen, that the
 * name is a usable folder name whose length fits alongside the location, and that the location is
 * a valid, rooted path. Name and Location depend on each other, so changing either one reruns the
 * other's rules. Instances come only from NewProjectCreateResult through the data portal, because
 * the constructor is private.
 */
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor;
using FenviDor.Model;
using FenviDor.Wizard;
using ICSharpCode.Core;
using ICSharpCode;
using System.IO;
using Csla;

namespace FenviDor.Wizard
{
    /// <summary>
    /// 向导模型
    /// </summary>
    public class MainWizardModel : ModelBase<MainWizardModel>
    {
        #region 字段

        /// <summary>
        /// 子向导属性
        /// </summary>
        public static readonly PropertyInfo<IChildWizard> ChildWizardProperty = RegisterProperty<IChildWizard>(c => c.ChildWizard);
       
        /// <summary>
        /// 名称属性
        /// </summary>
        public static readonly PropertyInfo<string> NameProperty = RegisterProperty<string>(c => c.Name);

        /// <summary>
        /// 位置属性
        /// </summary>
        public static readonly PropertyInfo<string> LocationProperty = RegisterProperty<string>(c => c.Location);
        #endregion
        /// <inheritdoc/>

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // Each Dependency reruns the rules of the second property when the first changes. Both
            // directions are needed because the name rule reads the location's length.
            BusinessRules.AddRule(new Dependency(NameProperty, LocationProperty));
            BusinessRules.AddRule(new Dependency(LocationProperty, NameProperty));

            // Reports an error for as long as no child wizard has been selected.
            BusinessRules.AddRule(new Lambda(ChildWizardProperty, context =>
            {
                var target = context.Target as MainWizardModel;
                if (target.ReadProperty(ChildWizardProperty) == null)
                {
                    context.AddErrorResult(StringParser.Parse("${res:FenviDor.Wizard.WizardChildRequired}"));
                }
            }));

            BusinessRules.AddRule(new Lambda(NameProperty, context =>
            {
                var target = context.Target as MainWizardModel;
                var name = target.ReadProperty(NameProperty);
                var location = target.ReadProperty(LocationProperty);
                // Counts the dots in the name. The last check uses this count to reject a name
                // made only of dots; for example, ".." gives a count of 2, equal to its length.
                int nameIndex = 0;
                if (name.Length > 0)
                {
                    foreach (char temp in name.ToCharArray())
                    {
                        if (temp == '.')
                        {
                            nameIndex++;
                        }
                    }
                }

                if (string.IsNullOrWhiteSpace(name))
                {
                    context.AddErrorResult(StringParser.Parse("${res:FenviDor.Wizard.NameRequired}"));
                    return;
                }
                // Limits the combined length: twice the name length plus the location length plus
                // 7 must not exceed 200. The message's allowed name length, (193 - location
                // length) / 2, is the same bound solved for the name; for example, a 33-character
                // location allows 80 characters, since 2*80+33+7 = 200.
                if (name.Length * 2 + location.Length + 7 > 200)
                {
                    context.AddErrorResult(StringParser.Parse("${res:FenviDor.Wizard.LocationLength}") + location.Length + StringParser.Parse("${res:FenviDor.Wizard.CharactersCount}") + "，" + StringParser.Parse("${res:FenviDor.Wizard.NameLengthNotRatherThan}") + ((193 - location.Length) / 2) + StringParser.Parse("${res:FenviDor.Wizard.CharactersCount}"));
                    return;
                }

                if (!FileUtility.IsValidDirectoryEntryName(name))
                {
                    context.AddErrorResult(StringParser.Parse("${res:FenviDor.Wizard.NotValidFileName}"));
                    return;
                } 
                // These checks are reached only for non-blank names, so the first and last
                // characters exist for the space tests.
                if (name.Substring(0, 1) == " ")
                {
                    context.AddErrorResult(StringParser.Parse("${res:FenviDor.Wizard.SpaceAsStart}"));
                    return;
                }

                if (name.Substring(name.Length - 1, 1) == " ")
                {
                    context.AddErrorResult(StringParser.Parse("${res:FenviDor.Wizard.SpaceAsEnd}"));
                    return;
                }
                
                // This is true only when every character is a dot, as in "...".
                if (nameIndex > 0 && nameIndex == name.Length)
                {
                    context.AddErrorResult(StringParser.Parse("${res:工程名称不能全部是“．”！}"));
                    return;
                }
            }));

            BusinessRules.AddRule(new Lambda(LocationProperty, context =>
            {
                var target = context.Target as MainWizardModel;
                var location = target.ReadProperty(LocationProperty);
                target.ReadProperty(NameProperty);

                if (string.IsNullOrWhiteSpace(location))
                {
                    context.AddErrorResult(StringParser.Parse("${res:FenviDor.Wizard.LocationRequired}"));
                    return;
                }

                // The location must be both a valid path and rooted, so a relative folder such as
                // "Projects\New" is rejected.
                if (!FileUtility.IsValidPath(location) || !Path.IsPathRooted(location))
                {
                    context.AddErrorResult(StringParser.Parse("${res:FenviDor.Wizard.NotValidLocation}"));
                    return;
                }
            }));
        }

        /// <summary>
        /// 获取或设置子向导
        /// </summary>
        public IChildWizard ChildWizard
        {
            get{return GetProperty(ChildWizardProperty);}
            set{SetProperty(ChildWizardProperty,value);}
        }

        /// <summary>
        /// 获取或设置名称
        /// </summary>
        public string Name {
            get { return GetProperty(NameProperty); }
            set { SetProperty(NameProperty, value); }
        }

        /// <summary>
        /// 获取或设置位置
        /// </summary>
        public string Location { 
            get { return GetProperty(LocationProperty); }
            set { SetProperty(LocationProperty, value); }
        }

        #region 构造

        /// <summary>
        /// 构造一个向导模型
        /// </summary>
        /// <returns>向导模型</returns>
        public static MainWizardModel NewProjectCreateResult()
        {
            // Creation goes through the CSLA data portal rather than calling the private
            // constructor directly, so the framework's create step runs.
            return Csla.DataPortal.Create<MainWizardModel>();
        }

        private MainWizardModel() { }
        #endregion
    }
}

/*
 * Holds the name under which a title-bar text is to be saved as a new text library entry, and
 * validates that name. One lambda rule on Name requires non-blank text. It then asks the
 * application service HMI.CheckTextItemNameIsExist whether the name is already taken, and adds a
 * localized error in either failing case. CheckRules and CheckRulesAndNotifyChanged let callers
 * run the rules. Fetch and Save copy Name from and to a DTO.
 */
namespace FenviDor.Models.HMI {
    using System;
    using System.Linq.Expressions;
    using FenviDor.Hmi;
    using Csla;
    using Csla.Core;
    using FenviDor.Model;
    using FenviDor.Hmi.Project;
    using Csla.Rules;
    using Csla.Rules.CommonRules;
    using ICSharpCode.Core;
    using Torvoto.Core;

    /// <summary>
    /// 标题栏设置保存到文本库中的信息
    /// </summary>
    public class TitleSettingSaveToTextLibInfo : XmlModelBase<TitleSettingSaveToTextLibInfo>
    {
        #region 公共属性

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get
            {
                return GetProperty(NameProperty);
            }
            set
            {
                SetProperty(NameProperty, value);
            }
        }

        #endregion

        #region 构造器

        /// <summary>
        /// 创建作为子的对象。
        /// </summary>
        /// <returns>指定类型的对象。</returns>
        public static TitleSettingSaveToTextLibInfo CreateAsChild()
        {
            // This is the only way to make a new instance, because the constructor is private. It
            // goes through the data portal's child create.
            return DataPortal.CreateChild<TitleSettingSaveToTextLibInfo>();
        }


        private TitleSettingSaveToTextLibInfo()
        { }

        #endregion

        #region 添加业务规则

        /// <summary>
        /// 添加业务规则
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // The name rule is added after the base rules, through CSLA's per-type
            // AddBusinessRules.
            AddNameBusinessRule();
        }

        /// <summary>
        /// 添加名称业务规则
        /// </summary>
        private void AddNameBusinessRule()
        {
            var rule = new Lambda(NameProperty, t =>
            {
                var info = t.Target as TitleSettingSaveToTextLibInfo;
                // A null, empty or whitespace name, for example "  ", gives the required error and
                // returns before the existence lookup.
                if (string.IsNullOrWhiteSpace(info.Name))
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.Controls.TitleSettingSaveToTextLib.ErrorMsg_TextItemNameIsRequire}"));
                    return;
                }
                // The lookup is a named service call that returns a bool. When it returns true,
                // the "name already exists" error is added.
                if(AppService.Invoke<bool>("HMI.CheckTextItemNameIsExist", info.Name))
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.Controls.TitleSettingSaveToTextLib.ErrorMsg_TextItemNameIsExist}"));
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// 检查规则
        /// </summary>
        public void CheckRules()
        {
            // Runs every rule of the object, so Name is validated even if it was never set.
            BusinessRules.CheckRules();
        }
        #endregion

        #region CheckRulesAndNotifyChanged 检查规则
        /// <summary>
        /// 检查规则
        /// </summary>
        public void CheckRulesAndNotifyChanged(IPropertyInfo property)
        {
            // A public wrapper over the protected base method. It lets callers rerun the rules for
            // one property and raise its change notification.
            base.CheckRulesAndNotifyChanged(property);
        }
        #endregion

        #region 数据门户

        #region Create
        #endregion

        #region Fetch
        /// <summary>
        /// 取回对象数据。
        /// </summary>
        /// <param name="titleSettingSaveToTextLibInfoDto">标题栏设置保存到文本库中的信息Dto</param>
        /// <returns>标题栏设置保存到文本库中的信息。</returns>
        public static TitleSettingSaveToTextLibInfo FetchAsChild(TitleSettingSaveToTextLibInfoDto titleSettingSaveToTextLibInfoDto)
        {
            return DataPortal.FetchChild<TitleSettingSaveToTextLibInfo>(titleSettingSaveToTextLibInfoDto);
        }

        /// <summary>
        /// 取回对象数据。
        /// </summary>
        /// <param name="titleSettingSaveToTextLibInfoDto">标题栏设置保存到文本库中的信息Dto</param>
        [System.Reflection.Obfuscation]
        private void Child_Fetch(TitleSettingSaveToTextLibInfoDto titleSettingSaveToTextLibInfoDto)
        {
            if (titleSettingSaveToTextLibInfoDto == null) throw new System.ArgumentNullException("titleSettingSaveToTextLibInfoDto");
            using (BypassPropertyChecks)
            {
                // Name is loaded without rule checks, so CheckRules must be called afterwards to
                // validate it.
                Name = titleSettingSaveToTextLibInfoDto.Name;

            }
        }
        #endregion

        #region Save
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="titleSettingSaveToTextLibInfoDto">标题栏设置保存到文本库中的信息Dto</param>
        public void Save(TitleSettingSaveToTextLibInfoDto titleSettingSaveToTextLibInfoDto)
        {
            if (titleSettingSaveToTextLibInfoDto == null) throw new System.ArgumentNullException("titleSettingSaveToTextLibInfoDto");
            // Only Name is written, and rule errors do not block the save.
            titleSettingSaveToTextLibInfoDto.Name = Name;
        }
        #endregion

        #endregion

        #region 属性定义 标题栏设置保存到文本库中的信息
        /// <summary>
        /// 名称
        /// </summary>
        public static readonly PropertyInfo<string> NameProperty = RegisterProperty<string>(c => c.Name);

        #endregion
    }
}

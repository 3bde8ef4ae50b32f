/*
 * Validates a tag's text source when its text comes from the text library. Check reports an error
 * if no library entry is selected, or if the selected id is not among the project's text library
 * items. Both errors are placed at the TextContent frame under the given parent location, which
 * TagPropertyLocationManager resolves back to the entry id. The two message methods are public and
 * static so that other code can produce the same localized texts.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty
{
	/// <summary>
    /// @brief Tag配置信息模型规则检查类
    /// 
    /// 内容摘要：Tag配置信息模型规则检查类的实现文件，
    /// 此文件实现了Tag配置信息模型规则检查类的类型
    /// </summary>
    public class TagPropertyChecker : IChecker
    {
        #region 字段

        /// <summary>
        /// The model is read again on each Check, so its state at that moment is what gets
        /// validated.
        /// </summary>
        private readonly ITagPropertyModel _model;
        #endregion

        #region 构造器
        /// <summary>
        /// 初始化 <see cref="TagPropertyChecker"/> 类的新实例。
        /// </summary>
        /// <param name="model">USC Tag配置信息模型。</param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="model"/> 为 null。</para>
        /// </exception>
        public TagPropertyChecker([NotNull]ITagPropertyModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        #endregion

        #region Implementation of IChecker
        /// <summary>
        /// 检查规则。
        /// </summary>
        /// <param name="ruleContext">规则上下文。</param> 
        /// <param name="parentLocation">父位置。</param> 
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="ruleContext"/> 为 null。</para>
        /// <para>- 或 -</para>
        /// <para><paramref name="parentLocation"/> 为 null。</para>
        /// </exception>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            // Arguments are checked before the source type, so a null argument throws even for
            // tags that do not use the text library.
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }
            // Tags whose text does not come from the text library are not checked at all.
            if (_model.TagTextSourceUsingType != TagTextSourceUsingType.TextLib)
            {
                return;
            }
            // The model reports a missing library id as Guid.Empty, so this branch means that no
            // entry was chosen.
            if (_model.TextLibId == Guid.Empty)
            {
                ruleContext.AddErrorResult(GetTextLibIdIsEmptyMessage(),
                                           parentLocation.AppendNew(TagPropertyLocationTable.TextContent));
            }
            else if (!ruleContext.Services.TextLibraryService.Items.Contains(_model.TextLibId))
            {
                // Reached only for a non-empty id that the library does not contain; at most one
                // of the two errors is added per call.
                ruleContext.AddErrorResult(GetTextLibIdIsNotExistsMessage(),
                                           parentLocation.AppendNew(TagPropertyLocationTable.TextContent));
            }
        }

        #endregion

        #region 公共方法

        /// <summary>
        /// 表示当表达式穿透文本库时文本库条目Id不存在的错误消息。
        /// </summary>
        /// <returns>表示当表达式穿透文本库时文本库条目Id不存在的错误消息。</returns>
        /// <remarks>
        /// 方法<see cref="GetTextLibIdIsNotExistsMessage"/>已经本地化。
        /// </remarks>
        public static string GetTextLibIdIsNotExistsMessage()
        {
            // The text is a resource reference passed to StringParser, which resolves it into the
            // localized message.
            return StringParser.Parse("${res:引用的文本库条目不存在。}");
        }

        /// <summary>
        /// 表示当表达式穿透文本库时文本库条目Id为空的错误消息。
        /// </summary>
        /// <returns>表示当表达式穿透文本库时文本库条目Id为空的错误消息。</returns>
        /// <remarks>
        /// 方法<see cref="GetTextLibIdIsEmptyMessage"/>已经本地化。
        /// </remarks>
        public static string GetTextLibIdIsEmptyMessage()
        {
            return StringParser.Parse("${res:请选择一个文本库条目。}");
        }

        #endregion
    }
}

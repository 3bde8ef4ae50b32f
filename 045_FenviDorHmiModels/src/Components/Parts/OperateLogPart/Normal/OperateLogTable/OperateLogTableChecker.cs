/*
 * Validates one row of the operation-log table when the row is marked in use; rows not in use
 * produce no results. The parent model decides where the title text comes from. With labels on,
 * the row's own per-language titles are checked. Otherwise the referenced text library entry must
 * exist, and every language text of each of its states is checked. Each text over 64 characters
 * adds its own error, so one row can report several.
 */
#region

using System;

using FenviDor.Hmi.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Services.Fs;

#endregion


namespace FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal.OperateLogTable
{
    /// <summary>
    /// OperateLogTableChecker
    /// </summary>
    public class OperateLogTableChecker : IChecker
    {
        private readonly IOperateLogTableModel _model;
        /// <summary>
        /// The owning part's model, read here only for its choice between labels and the text
        /// library.
        /// </summary>
        private readonly IOperateLogNormalModel _info;


        /// <summary>
        /// 构造函数
        /// </summary>
        public OperateLogTableChecker(
            [Torvoto.Annotations.NotNull] 
			IOperateLogTableModel model, [Torvoto.Annotations.NotNull] 
			IOperateLogNormalModel info)
        {
            if (model == null) throw new ArgumentNullException("model");
            _model = model;
            _info = info;
        }

        /// <summary>
        /// 执行校验
        /// </summary>
        /// <param name="ruleContext"></param>
        /// <param name="parentLocation"></param>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null) throw new ArgumentNullException("ruleContext");
            if (parentLocation == null) throw new ArgumentNullException("parentLocation");
            if (_model.IsUse)
            {
                //1）文本库和标签校验：
                if (_info.IsUseLable)
                {
                    //如果使用标签的情况，则对所选择标签长度进行校验。
                    var model = _model as OperateLogTableModel;
                    if (model != null && model.TitleDescribeCollection != null && model.TitleDescribeCollection.Count > 0)
                    {
                        foreach (var querablecoll in model.TitleDescribeCollection.Values)
                        {
                            // The limit is strict: a 64-character title passes and a 65-character
                            // one adds an error; a null title is ignored.
                            if (querablecoll != null && querablecoll.Length > 64) ruleContext.AddErrorResult(GetTitleDescribeIsTooLong(),
                                parentLocation.AppendNew(OperateLogNormalLocationTable.dgMain));
                        }
                    }
                }
                else
                {
                    // A missing library entry is reported once and ends the check, since there are
                    // no texts to measure.
                    if (!ruleContext.Services.TextLibraryService.Items.Contains(_model.TitleDescribeID))
                    {
                        ruleContext.AddErrorResult(GetLableIsNull(),
                            parentLocation.AppendNew(OperateLogNormalLocationTable.dgMain));
                        return;
                    }
                    //标签内容校验：
                    foreach (var item in ruleContext.Services.TextLibraryService.Items.GetValue(_model.TitleDescribeID).StatusTexts)
                    {
                        foreach (var s in item.LanguageTexts)
                        {
                            // For example, an entry with two states whose texts each exceed 64
                            // characters in one language adds two errors.
                            if (s != null && s.Text != null && s.Text.Length > 64)
                                ruleContext.AddErrorResult(GetTitleDescribeIsTooLong(),
                                parentLocation.AppendNew(OperateLogNormalLocationTable.dgMain));
                        }
                    }
                }
            }
        }

        #region Misc
        /// <summary>
        /// 引用的文本库条目不存在
        /// </summary>
        /// <returns></returns>
        public static string GetLableIsNull()
        {
            return "${res:引用的文本库条目不存在。}".Parse();
        }
        /// <summary>
        /// 标题描述过长
        /// </summary>
        /// <returns></returns>
        public static string GetTitleDescribeIsTooLong()
        {
            return "${res:TitleDescribeIsTooLong}".Parse();
        }
        #endregion
    }
}

/*
 * Validates a font-with-style model for the rule system. With no style in use, it reports a
 * warning when the project's font file service says the chosen font name is not available. With a
 * style in use, it reports an error when the style name is empty or missing from the rule
 * context's font style library. Each result is tied to a location built from the parent location
 * plus a NewFontWithFontStyleLocationTable frame. At most one result is added per Check call.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Services;
using FenviDor.Services.Fs;
using FenviDor.Utility;
using FenviDor.Hmi.Models.Rule;

namespace FenviDor.Hmi.Models.Font
{
    /// <summary>
    /// 新字体 使用字体风格检测器
    /// </summary>
    public class NewFontWithFontStyleChecker : IChecker
    {
        /// <summary>
        /// The model being checked. It is set once in the constructor and never null.
        /// </summary>
        private readonly INewFontWithFontStyleData _model;
        
        /// <summary>
        /// 字体文件服务对象
        /// </summary>
        public static IFontFileService fontFileServiceObj;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="model">新字体数据对象</param>
        public NewFontWithFontStyleChecker([NotNull] INewFontWithFontStyleData model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            this._model = model;            
        }
        
        /// <summary>
        /// 检查
        /// </summary>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            // 是否使用字体风格
            if (!(this._model.UseFontStyle))
            {                
                // The raw font name is what the availability test uses. The display family name
                // from FontHelper appears only in the warning text.
                string fontName = this._model.Font.FontName;
                string displayName = FontHelper.GetFontFamilyName(fontName);
                // The font file service is looked up from the current project only while the
                // static field is null. Once set, that value is reused by every checker instance.
                if (fontFileServiceObj == null)
                {
                    fontFileServiceObj = HmiServices.ProjectService.CurrentProject?.Services.FontFileService;
                }
                IFontFileService fontFileService = fontFileServiceObj;
                // The default font's display name is only read for the warning text. When there is
                // no service, no availability check runs and no warning is added.
                string defaultFontDisplayName = fontFileService != null ? fontFileService.DefaultFontDisplayName : null;
                if (fontFileService != null && !fontFileService.IsFontAvailable(fontName))
                {
                    // The localized message is formatted with the unavailable font's display name
                    // as the first argument and the default font's display name as the second. It
                    // is placed at the FontName frame under the parent location.
                    ruleContext.AddWarningResult(string.Format(StringParser.Parse("${res:FenviDor.Models.HMI.FontInfo.UnAvaiableFont}"), displayName, defaultFontDisplayName), parentLocation.AppendNew(NewFontWithFontStyleLocationTable.FontName));
                    return;
                }
            }
            else
            {
                // 字体风格名设置错误
                if (string.IsNullOrEmpty(this._model.FontStyleName))
                {
                    // An empty or null style name ends the check at this point, so the style
                    // library is not queried with a blank name.
                    ruleContext.AddErrorResult(StringParser.Parse("${res:FontStyle_FontStyleEmpty}"), parentLocation.AppendNew(NewFontWithFontStyleLocationTable.FontStyleName));
                    return;
                }

                // 取得风格名字
                string fontStyleName = this._model.FontStyleName;

                // 取得字体风格库服务对象
                FenviDor.Hmi.FontStyleLibrary.IReadonlyFontStyleLibraryService service = ruleContext.Services.FontStyleLibraryService;

                // 判断是否存在该字体风格
                if (!service.IsFontStyleExsist(fontStyleName))
                {
                    // A style name that the library service does not report as existing gives an
                    // error at the FontStyleName frame, the same location used for an empty name.
                    ruleContext.AddErrorResult(StringParser.Parse("${res:FontStyleLib_FontStyleNameNotExsit}"), parentLocation.AppendNew(NewFontWithFontStyleLocationTable.FontStyleName));
                    return;
                }                
            }
        }
    }
}

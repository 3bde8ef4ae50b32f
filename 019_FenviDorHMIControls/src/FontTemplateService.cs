/*
 * Provides font template operations over a FontTemplateConfigInfo that Attach must supply before
 * any instance method that reads the stored config. Attach also exposes the template list as a
 * read-only continuous collection. The static SelectFont shows the template picker dialog and
 * turns the chosen template into a FontInfo. Serial numbers for new templates come from the first
 * gap in the list, and inserted templates get a localized default description built from that
 * number. The explicit interface members forward to the static versions.
 */
using System.Windows;
using Caliburn.Micro;
using ContinuousLinq;
using FenviDor.Hmi.Font;
using FenviDor.Models.HMI;
using FenviDor.Project;
using FontTemplateConfigInfo = FenviDor.HMI.FontTemplateConfigInfo;
using FontTemplateInfo = FenviDor.HMI.FontTemplateInfo;
using ICSharpCode.Core;

namespace FenviDor.HMI.Controls
{
    /// <summary>
    /// 字体模板服务
    /// </summary>
    public class FontTemplateService : IFontTemplateService
    {
        /// <summary>
        /// 实质模型属性
        /// </summary>
        public ReadOnlyContinuousCollection<FontTemplateInfo> FontTemplateModels { get; private set; }

        /// <summary>
        /// 注册字体模板模型
        /// </summary>
        private FontTemplateConfigInfo _fontTemplateConfigInfo;
        public void Attach(FontTemplateConfigInfo fontTemplateConfigInfo)
        {
            _fontTemplateConfigInfo = fontTemplateConfigInfo;
            // Select(t => t) yields a ContinuousLinq collection that follows later changes to the
            // source list but offers no way to modify it.
            FontTemplateModels = _fontTemplateConfigInfo.FontTemplateInfos.Select(t => t); // 转为只读集合
        }

        /// <summary>
        /// 选择字体[静态方法]
        /// </summary>
        public static FontInfo SelectFont(bool canEditFontTemplate)
        {
            FontInfo result = null;

            // The window manager is resolved from the Caliburn.Micro IoC container, so one must be
            // registered before this call.
            IWindowManager wm = IoC.Get<IWindowManager>();
            FontTemplateViewModel vm = new FontTemplateViewModel
            {
                CanEdit = canEditFontTemplate
            };

            var dialogResult = wm.ShowDialog(vm);
            // ShowDialog returns a nullable bool, and only an explicit true counts; cancelling or
            // closing the dialog leaves the result null.
            if (dialogResult == true)
            {
                FontTemplateInfo info = vm.SelectedFontTemplateInfo;
                if (info != null)
                {
                    // Only type, name, size, bold, italic, underline and colour come from the
                    // template; the remaining arguments are fixed values, such as left alignment.
                    result = FontInfo.FetchAsChild(info.FontType, false, info.FontName, info.FontSize, info.IsBold, info.IsItalic, info.IsUnderline,
                        info.FontColor, FontAlignment.Left, false, 100, 0 ,0 , false, "#FF000000", 0, 0);
                }
            }
            return result;
        }

        /// <summary>
        /// 获取模型模型
        /// </summary>
        /// <returns></returns>
        public IFontTemplateConfigModel GeTemplateConfigModel()
        {
            return _fontTemplateConfigInfo;
        }
        /// <summary>
        /// Each SN is compared with its index plus one, so gaps are found only when the list is
        /// sorted by SN. For example, SNs 1,2,4 break at i=2 because 4 != 3, returning 3. SNs 1,2,3
        /// have no gap, so currentSN stays 3 and then becomes 4. An empty list returns 1.
        /// </summary>
        public int GetFontTemplateSN()
        {
            int currentSN = 0;
            bool isNoSkip = true;
            for (int i = 0; i < _fontTemplateConfigInfo.FontTemplateInfos.Count; i++)
            {
                currentSN = _fontTemplateConfigInfo.FontTemplateInfos[i].SN;
                if (currentSN != i + 1)
                {
                    currentSN = i + 1;
                    isNoSkip = false;
                    break;
                }
            }
            // When no gap was found, this turns the last SN into the next one.
            if ((currentSN == 0) || isNoSkip)
            {
                currentSN++;
            }
            return currentSN;
        }
        string IFontTemplateService.GetFontTemplateDefaultDescription(int sn)
        {
            return GetFontTemplateDefaultDescription(sn);
        }
        public void InsertFontTemplateModel(IFontTemplateModel model)
        {
            // The underline flag is passed as false whatever the model holds.
            FontTemplateInfo newFontTemplateInfo = FontTemplateInfo.CreateAsChild(model.SN,
                GetFontTemplateDefaultDescription(model.SN), model.FontType, model.FontName, model.FontSize,
                model.IsBold, model.IsItalic, false, model.FontColor);
            _fontTemplateConfigInfo.FontTemplateInfos.Add(newFontTemplateInfo);
        }
        /// <summary>
        /// Runs the same gap search on the given config instead of the attached one.
        /// </summary>
        public static int GetFontTemplateSN(FontTemplateConfigInfo model)
        {
            int currentSN = 0;
            bool isNoSkip = true;
            for (int i = 0; i < model.FontTemplateInfos.Count; i++)
            {
                currentSN = model.FontTemplateInfos[i].SN;
                if (currentSN != i + 1)
                {
                    currentSN = i + 1;
                    isNoSkip = false;
                    break;
                }
            }
            if ((currentSN == 0) || isNoSkip)
            {
                currentSN++;
            }
            return currentSN;
        }
        public static string GetFontTemplateDefaultDescription(int sn)
        {
            // Appends the number to a localized prefix; for example, sn 3 gives the prefix
            // followed by "3".
            return StringParser.Parse("${res:FenviDor.HMI.FontTemplateConfigViewModel_Font}")
                + System.Convert.ToString(sn);
        }
        IEditableFontInfo IFontTemplateService.SelectFont(bool canEditFontTemplate)
        {
            // The result is null when the dialog was not confirmed or no template was selected.
            return SelectFont(canEditFontTemplate);
        }
    }
}

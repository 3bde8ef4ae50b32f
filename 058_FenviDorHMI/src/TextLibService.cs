/*
 * Static entry points, each registered under a service name through ServiceAttribute, that read
 * and change the current project's text library, plus an ITextLibService implementation built on
 * them. Every method looks up FsProjectService.CurrentProject.TextLib at call time, so it follows
 * whichever project is current. The two dialog methods build a TextLibConfigViewModel from the
 * library, the project's language configurations and the library's selected languages, then show
 * it modally through the Caliburn.Micro window manager. SaveTextItemInfo appends an item and saves
 * the library. The lookups search TextItemInfos by Id or by exact Name.
 */
using Torvoto.Core;
using Torvoto.Helper;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.TextLibrary;
using ICSharpCode.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using FenviDor.Project;
using FenviDor.Services.Fs;
using StringParser = ICSharpCode.Core.StringParser;

namespace FenviDor.HMI
{
    public class TextLibService : ITextLibService
    {
        [ServiceAttribute("HMI.OpenTextLib")]
        public static void OpenTextLib()
        {
            // No item is preselected here, unlike OpenTextLibAndReturnUserSelected.
            var textLibConfigViewModel = new TextLibConfigViewModel(
                FsProjectService.CurrentProject.TextLib,
                FsProjectService.CurrentProject.ProjectContext.Services.LanguageConfigurationService.Configurations,
                FsProjectService.CurrentProject.TextLib.SelectedLanguageInfos);
            var wm = IoC.Get<IWindowManager>();
            // ShowDialog returns only after the dialog closes; the window settings come from
            // ViewSettingsProvider under the TextLibConfigView key.
            wm.ShowDialog(textLibConfigViewModel, settings: ViewSettingsProvider.GetWindowSettings("TextLibConfigView"));
            
        }

        /// <summary>
        /// When textItemInfo is given, it goes to the view model as the starting item; the result
        /// is UserSelectedTextItemInfo, read only after the modal dialog has returned.
        /// </summary>
        [ServiceAttribute("HMI.OpenTextLibAndReturnUserSelected")]
        public static TextItemInfo OpenTextLibAndReturnUserSelected(TextItemInfo textItemInfo = null)
        {
            var textLibConfigViewModel = new TextLibConfigViewModel(
                FsProjectService.CurrentProject.TextLib,
                FsProjectService.CurrentProject.ProjectContext.Services.LanguageConfigurationService.Configurations,
                FsProjectService.CurrentProject.TextLib.SelectedLanguageInfos,
                textItemInfo);
            var wm = IoC.Get<IWindowManager>();
            wm.ShowDialog(textLibConfigViewModel, settings: ViewSettingsProvider.GetWindowSettings("TextLibConfigView"));

            return textLibConfigViewModel.UserSelectedTextItemInfo;
        }

        [ServiceAttribute("HMI.GetTextItemInfos")]
        public static TextItemInfoCollection GetTextItemInfos()
        {
            var textLibConfigInfo = FsProjectService.CurrentProject.TextLib;
            return textLibConfigInfo.TextItemInfos;
        }

        [ServiceAttribute("HMI.GetTextItemInfoById")]
        public static TextItemInfo GetTextItemInfoById(Guid id)
        {
            var textLibConfigInfo = FsProjectService.CurrentProject.TextLib;
            // A null collection yields null instead of throwing; otherwise the result is the first
            // item with a matching Id, or null if none matches.
            if (textLibConfigInfo.TextItemInfos == null)
            {
                return null;
            }

            return textLibConfigInfo.TextItemInfos.Where(c => c.Id == id).FirstOrDefault();
        }

        [ServiceAttribute("HMI.SaveTextItemInfo")]
        public static string SaveTextItemInfo(TextItemInfo textItemInfo)
        {
            var textLibConfigInfo = FsProjectService.CurrentProject.TextLib;

            // 检查重名
            if (textLibConfigInfo.TextItemInfos.Where(c => c.Name == textItemInfo.Name).Count<TextItemInfo>() > 0)
            {
                // Names are compared exactly, so case counts; a duplicate returns the localized
                // error text and leaves the library unchanged.
                return StringParser.Parse("${res:FenviDor.HMI.TextLib.SaveFailForTextItemRepeat}");
            }

            // AddNew appends the item before its fields are set, and a fresh Guid replaces
            // whatever Id the caller's item carried.
            var newTextItemInfo = textLibConfigInfo.TextItemInfos.AddNew();
            newTextItemInfo.Id = Guid.NewGuid();
            newTextItemInfo.Name = textItemInfo.Name;
            // 添加拼音
            newTextItemInfo.PinyinName = Chinese2PinyinHelper.GetPinyin(textItemInfo.Name).Trim();
            // StatusCount stores the number of status entries in textItemInfo.TextStatusInfos,
            // which is then assigned to the new item.
            newTextItemInfo.StatusCount = textItemInfo.TextStatusInfos.Count();
            newTextItemInfo.TextStatusInfos = textItemInfo.TextStatusInfos;

            textLibConfigInfo.Save();

            // An empty string means success; any other return is an error message for display.
            return string.Empty;
        }

        [ServiceAttribute("HMI.CheckTextItemNameIsExist")]
        public static bool CheckTextItemNameIsExist(string textItemName)
        {
            var textLibConfigInfo = FsProjectService.CurrentProject.TextLib;
            // Returns false when the collection is null; otherwise true if any item has exactly
            // this name.
            if (textLibConfigInfo.TextItemInfos != null &&
                textLibConfigInfo.TextItemInfos.Where(c => c.Name == textItemName).Count<TextItemInfo>() > 0)
            {
                return true;
            }
                
            return false;
        }

        #region ITextLibService

        public bool TextItemExists(Guid id)
        {
            // A null TextItemInfos collection counts as not found, since GetTextItemInfoById
            // returns null then.
            return GetTextItemInfoById(id) != null;
        }

        public ITextLibItem GetTextLibItem(Guid key)
        {
            return GetTextItemInfoById(key);
        }

        public IEnumerable<string> GetLanguageTextsByTextItemGuid(Guid id, int statusId)
        {
            // Throws when no item has this id or no state has the given StateId; otherwise returns
            // one string per language text in that state, for example two strings for a state
            // holding two language entries.
            return GetTextLibItem(id).StateTextCollection.First(t => t.StateId == statusId).Text.Select(item => item.Text).ToList();
        }

        #endregion
    }
}

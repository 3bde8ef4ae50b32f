/*
 * Static entry points, registered under string service keys, create, open, remove, find and locate
 * formulas in the current project's formula library. Create and open both show a FormulaViewModel
 * dialog and act only when it returns true: they save the formula, log the user action and queue a
 * formula build. Creation also assigns address range ids that continue after the largest ones
 * already in the library, inside a transaction that is committed only on success. The interface
 * members forward to the static methods, and Locate dequeues a formula frame and hands the rest of
 * the locating context to the dialog's view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using Torvoto.Annotations;
using Torvoto.Core;
using FenviDor.Hmi;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Formula;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.Project;
using FenviDor.Services.Fs;
using FenviDor.Utility;
using FenviDor.View;
using FenviDor.Hmi.FormulaLibrary;
using ICSharpCode.Core;
using Torvoto.Presentation.Services;
using System.Windows;
using System.Threading;
using System.Threading.Tasks;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Models.Components.Parts.RecipePart;
using Csla;
using StringParser = ICSharpCode.Core.StringParser;

namespace FenviDor.HMI.Formula
{
    public class FormulaViewService : IFormulaViewService
    {
        [Service("HMI.CreateFormula")]
        public static FormulaInfo CreateFormula()
        {
            var formulaService = FsProjectService.CurrentProject.ProjectContext.Services.FormulaService;
            var formula = FormulaInfo.CreateAsChild(formulaService.NextIndex);
            //修改方剂的标识属性
            formula.IsRecipe = true;
            var formulaLibInfo = FsProjectService.CurrentProject.FormulaLib;
            var formulaCollection = formulaLibInfo.Formulas;
            // The static list is pointed at the library's own collection here, so the Add after a
            // successful dialog puts the new formula into the library.
            FormulaCollection.FormulaLists = formulaLibInfo.Formulas;
            // Creation is refused only once the library already holds more than 2000 formulas.
            if (formulaCollection.Count > 2000)
            {
                var message = StringParser.Parse("${res:FenviDor.Models.HMI.Recipe.Recipes.can.be.created.at.most}");
                FenviDor.Services.Fs.MessageService.ShowMessage(message);
                return null;
            }
            //找到数据地址最大起始地址，保证不会重叠
            var wordmaxAddress = formulaLibInfo.Formulas.Count > 0
                ? formulaCollection.Max(t => t.NormalInfo.WordAddressRangeId)
                : 0;
            // A result of 0, from an empty library or only zero ids, starts at 10000; otherwise
            // the new range begins two past the largest, so a largest id of 10004 gives 10006.
            wordmaxAddress = wordmaxAddress == 0 ? 10000u : wordmaxAddress + 2;
            var bitmaxAddress = formulaLibInfo.Formulas.Count > 0
                ? formulaCollection.Max(t => t.NormalInfo.BitAddressRangeId)
                : 0;
            bitmaxAddress = bitmaxAddress == 0 ? 10000u : bitmaxAddress + 2;
            var finalmaxAddress = formulaLibInfo.Formulas.Count > 0
                ? formulaCollection.Max(t => t.NormalInfo.CurrentFormulaRegId)
                : 0;
            // This follows the same scheme as the word and bit ranges but starts at 10001, so an
            // empty library gets word 10000, bit 10000 and register 10001.
            finalmaxAddress = finalmaxAddress == 0 ? 10001u : finalmaxAddress + 2;
            // Leaving the using block without Commit, on cancel or on an invalid name, disposes
            // the transaction with the new ids uncommitted.
            using (var transaction = Reversible.Transaction.Begin())
            {
                formula.NormalInfo.WordAddressRangeId = wordmaxAddress;
                formula.NormalInfo.BitAddressRangeId = bitmaxAddress;
                formula.NormalInfo.CurrentFormulaRegId = finalmaxAddress;
                var windowManager = IoC.Get<IWindowManager>();
                var viewModel = new FormulaViewModel(formula);
                var result = windowManager.ShowDialog(viewModel);
                if (result == true)
                {
                    if (formula.CheckNameValid() == false)
                    {
                        return null;
                    }
                    // Commit happens before Save and before the formula joins the list, and the
                    // next index is advanced only after the formula is stored.
                    transaction.Commit();
                    formula.Save();
                    FormulaCollection.FormulaLists.Add(formula);
                    formulaService.UpdateNextIndex();
                    PerfLog.AddPerfLog("Create Formula : " + formula.Id, LogType.UserOperationLog);
                    BuildQueueService.AddBuildItem(BuildItemType.Formula);
                    return formula;
                }
                return null;
            }
        }

        [Service("HMI.OpenFormula")]
        public static FormulaInfo OpenFormula(Guid id)
        {
            return
                OpenFormula(FsProjectService.CurrentProject.FormulaLib.Formulas.FirstOrDefault(c => c.Id == id));
        }

        private static FormulaInfo OpenFormula(FormulaInfo model)
        {
            // Any exception from the dialog gives null, the same result as a cancel; a failed Save
            // is also shown to the user.
            var saving = false;
            try
            {
                var windowManager = IoC.Get<IWindowManager>();
                var viewModel = new FormulaViewModel(model);
                var result = windowManager.ShowDialog(viewModel);
                if (result == true)
                {
                    // The flag is set just before Save, so failures from saving, logging or build
                    // queueing are shown to the user, while dialog errors leave it false.
                    saving = true;
                    model.Save();
                    PerfLog.AddPerfLog("Update Formula : " + model.Id, LogType.UserOperationLog);
                    BuildQueueService.AddBuildItem(BuildItemType.Formula);
                    return model;
                }
                return null;
            }
            catch (Exception ex)
            {
                if (saving)
                    FenviDor.Services.Fs.MessageService.ShowMessage(ex.Message);
                return null;
            }
        }

        [Service("HMI.RemoveFormula")]
        public static bool RemoveFormula(Guid id)
        {
            var formulaLib = FsProjectService.CurrentProject.FormulaLib;
            // The lookup runs before the confirmation, but its null result is checked only after
            // OK, so an unknown id still asks the user and then returns false.
            var formula =
                FsProjectService.CurrentProject.FormulaLib.Formulas.FirstOrDefault(c => c.Id == id);
            if (
                Torvoto.Presentation.Services.MessageService.Show(
                    StringParser.Parse("${res:FenviDor.HMI.Formula.Formula.IsRemove}"),
                    StringParser.Parse("${res:FenviDor.HMI.Formula.Formula.SystemInfo}"),
                    MessageBoxButton.OKCancel,
                    MessageBoxImage.Asterisk, MessageBoxResult.Cancel) == MessageBoxResult.OK)
            {
                if (formula == null)
                {
                    return false;
                }
                formulaLib.Formulas.Remove(formula);
                // The whole library is saved after removal, not the single formula.
                formulaLib.Save();
                PerfLog.AddPerfLog("Remove Formula : " + id, LogType.UserOperationLog);
                BuildQueueService.AddBuildItem(BuildItemType.Formula);
                return true;
            }
            return false;
        }

        [Service("HMI.GetFormulaById"), CanBeNull]
        public static FormulaInfo GetFormulaById(Guid id)
        {
            if (FsProjectService.CurrentProject != null)
            {
                return GetFormulaById(id, FsProjectService.CurrentProject.FormulaLib);
            }
            return null;
        }

        private static FormulaInfo GetFormulaById(Guid id, FormulaLibInfo formulaLibInfo)
        {
            // A null library gives null rather than an exception.
            return formulaLibInfo != null ? formulaLibInfo.Formulas.FirstOrDefault(c => c.Id == id) : null;
        }

        [Service("HMI.GetFormulaByName")]
        public static FormulaInfo GetFormulaByName(string name)
        {
            if (FsProjectService.CurrentProject != null
                && FsProjectService.CurrentProject.FormulaLib != null)
            {
                // Matching uses exact, case-sensitive string equality on the general name and
                // returns the first hit.
                var _formula = FsProjectService.CurrentProject.FormulaLib.Formulas.FirstOrDefault(c => c.NormalInfo.Name == name);
                return _formula != null ? _formula : null;
            }
            return null;
        }


        FormulaInfo IFormulaViewService.OpenFormula(FormulaInfo model)
        {
            return OpenFormula(model);
        }

        FormulaInfo IFormulaViewService.OpenFormula(Guid id)
        {
            return OpenFormula(id);
        }

        public static Task Locate(
            [NotNull] LocatingContext locatingContext,
            CancellationToken token,
            [NotNull] Action<Error> callback)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            if (callback == null)
            {
                throw new ArgumentNullException("callback");
            }
            //方剂搜索
            var frame = locatingContext.Dequeue<FormulaLocationFrame>();
            var formulaInfoList = FsProjectService.CurrentProject.FormulaLib.Formulas;
            // First throws when no formula has the frame's id, instead of returning null.
            var model = formulaInfoList.First(
                c => c.Id == frame.Id);
            var viewModel = new FormulaViewModel(model);
            // The dialog is queued through the message loop rather than awaited, so this method
            // goes on at once to set the search flag and return the view model's locating task;
            // the formula is saved inside the queued action only when the dialog returns true.
            MessageLoop.InvokeAsyncAndForget(() =>
            {
                var result = FenviDor.Services.Fs.WindowManager.ShowDialog(viewModel);
                if (result == true)
                {
                    model.Save();
                    return;
                }
            });
            FsProjectService.IsSearchFormulaView = true;
            return viewModel.Locate(locatingContext, token, callback);
        }
    }
}

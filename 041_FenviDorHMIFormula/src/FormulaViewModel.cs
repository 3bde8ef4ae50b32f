/*
 * Edits one formula in a dialog with two tabs, general settings and data items, both bound to
 * parts of the same formula model. Renaming the formula rebuilds every data item's index address
 * from the new name. Confirming the dialog runs the base confirm step and then publishes change
 * messages, and an incoming enable message copies its flag onto the formula data.
 */
using Torvoto.Services;
using FenviDor.View;
using FenviDor.Services.Fs;
using FenviDor.Models.HMI;
using FenviDor.Models;
using FenviDor.Model;
using FenviDor.Locating;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Formula;
using System.ComponentModel;
using FenviDor.Hmi.Models.Components.Parts.RecipePart;
using System.Linq;
using ICSharpCode.Core;
using StringParser = ICSharpCode.Core.StringParser;
using Torvoto.Obdetor.Commons.Collections;

namespace FenviDor.HMI.Formula
{
    public sealed class FormulaViewModel : ConductorBase<FormulaInfo>,
        IHandle<FormulaDataEnableInfo>
    {
        public FormulaViewModel(FormulaInfo model)
            : base(model, true, true, true, true)
        {
            IsUndoTransactionIsolated = true;
            // Item order matters: the general tab is added first and the data tab second, and the
            // data tab also receives the general info and the formula id as text.
            Items.Add(new ReciptFunctionNormalViewModel(Model.NormalInfo));
            Items.Add(new ReciptFunctionDataItemViewModel(Model.FormulaDataInfo, Model.NormalInfo, model.Id.ToString()));
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.Formula.Formula}");
            // Removing before adding keeps this instance from holding two subscriptions on the
            // same general info.
            Model.NormalInfo.PropertyChanged -= NormalInfo_PropertyChanged;
            Model.NormalInfo.PropertyChanged += NormalInfo_PropertyChanged;
        }

        void NormalInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Name")
            {
                UpdateFormulaData();
            }
        }

        void UpdateFormulaData()
        {
            Model.FormulaDataInfo.FormulaDataInfos.ForEach(item =>
            {
                // For a formula named Mix and an item named Temp this gives RPWI_Mix_Temp; only a
                // change of Name triggers this rebuild.
                item.IndexAddress = "RPWI_" + Model.NormalInfo.Name + "_" + item.Name;
            });
        }

        public override void OK()
        {
            base.OK();
            EventAggregator.Publish(new FormulaChangedMessage());
            FenviDor.Services.Fs.EventAggregator.Publish(new FormulaChangedByIdMessage { Id = Model.Id });
        }


        protected override object LocateItem(TabItemLocationFrame locationFrame)
        {
            if (locationFrame == FormulaLocationTable.Normal)
            {
                return Items.First(t => t is ReciptFunctionNormalViewModel);
            }
            return base.LocateItem(locationFrame);
        }

        public void Handle(FormulaDataEnableInfo message)
        {
            Model.FormulaDataInfo.IsInitEnabled = message.IsInitEnabled;
        }
    }
}

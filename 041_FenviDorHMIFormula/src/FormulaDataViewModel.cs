/*
 * Manages the ordered list of formula data items, each occupying a block of consecutive addresses.
 * An item's size is StringLength, or GroupLength times StringLength when it is a data group, and
 * each operation recomputes addresses so an item starts where the previous one ends. Add, insert
 * and edit wrap the model in BeginEdit and open FormulaDataSetViewModel as a modal dialog. They
 * apply the edit on OK and cancel it otherwise, shifting the following items' addresses only after
 * OK. Remove, up and down change the list directly, without an edit level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ContinuousLinq;
using Csla;
using Torvoto.Obdetor.Commons.Windows.Commands;
using Torvoto.Presentation.Services;
using FenviDor.Services;
using FenviDor.View;
using Caliburn.Micro;
using StringParser = ICSharpCode.Core.StringParser;

namespace FenviDor.HMI.Formula
{
	/// <summary>
	/// FormulaDataView数据绑定模型
	/// </summary>
	public class FormulaDataViewModel : ScreenBase<FormulaDataPropertyInfo>
	{
		public FormulaDataViewModel(FormulaDataPropertyInfo model)
		{
			this.DisplayName =
				StringParser.Parse("${res:FenviDor.HMI.Formula.FormulaDataViewModel.DataInfo}");
			this.Model = model;
			// The first item starts out selected, or null when the list is empty, which disables
			// every selection-based command.
			this.SelectedItem = this.Model.FormulaDataInfos.ElementAtOrDefault(0);
			this.DataTypes = DataTypeInfoCollection.Fetch();
			this.DataGroups = DataGroupCollection.Fetch();
		}

		public DataGroupCollection DataGroups { get; set; }

		public DataTypeInfoCollection DataTypes { get; set; }

		private FormulaDataInfo selectedItem;

		public FormulaDataInfo SelectedItem
		{
			get { return this.selectedItem; }
			set
			{
				this.selectedItem = value;
				this.NotifyOfPropertyChange<FormulaDataInfo>(
					() => this.SelectedItem);
			}
		}

		private ICommand addCommand;

		public ICommand AddCommand
		{
			get
			{
				return this.addCommand ?? (this.addCommand = new DelegateCommand(
					                           this.AddItem,
					                           () => true));
			}
		}

		/// <summary>
		/// Appends a new item directly after the last one. For example, a last group item at
		/// AdressNum 10 with GroupLength 3 and StringLength 2 gives the new item 10 + 3 * 2 = 16,
		/// while a non-group last item at 10 with StringLength 4 gives 14. An empty list starts at
		/// 0.
		/// </summary>
		private void AddItem()
		{
			var newdata = FormulaDataInfo.CreateAsChild();
			if (this.Model.FormulaDataInfos.Count > 0)
			{
				if (this.Model.FormulaDataInfos[this.Model.FormulaDataInfos.Count - 1].IsDataGroup)
				{
					newdata.AdressNum = this.Model.FormulaDataInfos[this.Model.FormulaDataInfos.Count - 1].AdressNum +
					                    this.Model.FormulaDataInfos[this.Model.FormulaDataInfos.Count - 1].GroupLength *
					                    this.Model.FormulaDataInfos[this.Model.FormulaDataInfos.Count - 1].StringLength;
				}
				else
				{
					newdata.AdressNum = this.Model.FormulaDataInfos[this.Model.FormulaDataInfos.Count - 1].AdressNum +
					                    this.Model.FormulaDataInfos[this.Model.FormulaDataInfos.Count - 1].StringLength;
				}
			}
			else
			{
				newdata.AdressNum = 0;
			}
			newdata.Name = "";
			var windowMnager = IoC.Get<IWindowManager>();
			var dsView = new FormulaDataSetViewModel(newdata);
			// The item is added inside the edit level before the dialog opens, so the dialog edits
			// the live child. CancelEdit then rolls the list back to its state before BeginEdit,
			// which drops the new item again.
			this.Model.BeginEdit();
			this.Model.FormulaDataInfos.Add(newdata);
			if (windowMnager.ShowDialog(dsView) == true)
			{
				this.Model.ApplyEdit();
				this.SelectedItem = newdata;
			}
			else
			{
				this.Model.CancelEdit();
			}
		}

		private ICommand removeCommand;

		public ICommand RemoveCommand
		{
			get
			{
				return this.removeCommand ?? (this.removeCommand = new DelegateCommand(
					                              () => this.RemoveItem(this.SelectedItem),
					                              () => this.SelectedItem != null &&
					                              this.SelectedItem != null));
			}
		}

		/// <summary>
		/// Removes the item only after a Yes answer to a confirmation prompt whose default button
		/// is No, then closes the address gap the item leaves.
		/// </summary>
		private void RemoveItem(FormulaDataInfo formulaDataInfo)
		{
			// “确定是否删除此配置？”
			var result =
				MessageService.Show(
					StringParser.Parse(
						"${res:FenviDor.HMI.Formula.FormulaDataSetViewModel.AreyousureRemoveItem}"),
					StringParser.Parse(
						"${res:FenviDor.HMI.Formula.FormulaDataSetViewModel.RemoveItem}"),
					System.Windows.MessageBoxButton.YesNo,
					System.Windows.MessageBoxImage.Asterisk,
					System.Windows.MessageBoxResult.No,
					false);

			// 点击“yes”后执行删除操作
			if (result == System.Windows.MessageBoxResult.Yes)
			{
				var index = this.Model.FormulaDataInfos.IndexOf(formulaDataInfo);

				// 调整被删除配置项以下的配置项偏移地址
				this.Model.FormulaDataInfos.Remove(formulaDataInfo);
				// After removal, the item's successor sits at index, so every item from there on
				// moves down by the removed size. For example, removing a non-group item at 6 with
				// StringLength 4 turns the next two addresses 10 and 14 into 6 and 10.
				for (var i = index; i < this.Model.FormulaDataInfos.Count; i++)
				{
					if (formulaDataInfo.IsDataGroup)
					{
						this.Model.FormulaDataInfos[i].AdressNum -= formulaDataInfo.GroupLength *
						                                            formulaDataInfo.StringLength;
					}
					else
					{
						this.Model.FormulaDataInfos[i].AdressNum -= formulaDataInfo.StringLength;
					}
				}

				// 配置删除后的默认选中处理
				if (this.Model.FormulaDataInfos.Count > 0)
				{
					// If the last item was removed, index now equals Count and the new last item
					// is selected; otherwise the item that took the removed one's place is
					// selected.
					if (index == this.Model.FormulaDataInfos.Count)
					{
						this.SelectedItem = this.Model.FormulaDataInfos[index - 1];
					}
					else
					{
						this.SelectedItem = this.Model.FormulaDataInfos[index];
					}
				}
			}
		}

		private ICommand editCommand;

		public ICommand EditCommand
		{
			get
			{
				return this.editCommand ?? (this.editCommand = new DelegateCommand(
					                            () => this.EditItem(this.SelectedItem),
					                            () => this.SelectedItem != null));
			}
		}

		/// <summary>
		/// The item's old size is captured before the dialog opens, because editing can change its
		/// data type, group flag and lengths. After OK, the difference between the new and old
		/// sizes is applied to the later items.
		/// </summary>
		private void EditItem(FormulaDataInfo formulaDataInfo)
		{
			var windowMnager = IoC.Get<IWindowManager>();
			var tempAdressNum = 0;
			if (formulaDataInfo.IsDataGroup)
			{
				tempAdressNum = formulaDataInfo.GroupLength * formulaDataInfo.StringLength;
			}
			else
			{
				tempAdressNum = formulaDataInfo.StringLength;
			}
			var dsView = new FormulaDataSetViewModel(formulaDataInfo);
			this.Model.BeginEdit();
			if (windowMnager.ShowDialog(dsView, null, WindowManagerSettings.DefaultShowDialogSettings) == true)
			{
				this.Model.ApplyEdit();
				// Each later item is shifted by the new size minus the old size. For example, a
				// non-group item growing from StringLength 2 to 5 moves every following address up
				// by 3, and shrinking moves them down.
				for (var i = this.Model.FormulaDataInfos.IndexOf(formulaDataInfo) + 1;
				     i < this.Model.FormulaDataInfos.Count;
				     i++)
				{
					if (formulaDataInfo.IsDataGroup)
					{
						this.Model.FormulaDataInfos[i].AdressNum -= tempAdressNum;
						this.Model.FormulaDataInfos[i].AdressNum += formulaDataInfo.GroupLength *
						                                            formulaDataInfo.StringLength;
					}
					else
					{
						this.Model.FormulaDataInfos[i].AdressNum -= tempAdressNum;
						this.Model.FormulaDataInfos[i].AdressNum += formulaDataInfo.StringLength;
					}
				}
			}
			else
			{
				this.Model.CancelEdit();
			}
		}

		private ICommand upCommand;

		public ICommand UpCommand
		{
			get
			{
				// Enabled only when the selection is not already the first item, matching the
				// guard in UpItem.
				return this.upCommand ?? (this.upCommand = new DelegateCommand(
					                          () => this.UpItem(this.SelectedItem),
					                          () => this.SelectedItem != null &&
					                          this.Model.FormulaDataInfos.IndexOf(this.SelectedItem) > 0));
			}
		}

		/// <summary>
		/// Swaps the item with its predecessor and swaps their address blocks. The two blocks still
		/// span the same range, so later items keep their addresses.
		/// </summary>
		private void UpItem(FormulaDataInfo formulaDataInfo)
		{
			var index = this.Model.FormulaDataInfos.IndexOf(formulaDataInfo);
			if (index <= 0)
			{
				return;
			}
			this.Model.FormulaDataInfos.Move(index, index - 1);
			// After Move, the selected item is at index - 1 and takes the predecessor's start
			// address, and the predecessor then starts right after it. For example, with A at 0 of
			// size 2 and B at 2 of size 3, moving B up puts B at 0 and A at 3.
			this.Model.FormulaDataInfos[index - 1].AdressNum = this.Model.FormulaDataInfos[index].AdressNum;
			if (this.Model.FormulaDataInfos[index - 1].IsDataGroup)
			{
				this.Model.FormulaDataInfos[index].AdressNum = this.Model.FormulaDataInfos[index - 1].AdressNum +
				                                               this.Model.FormulaDataInfos[index - 1].GroupLength *
				                                               this.Model.FormulaDataInfos[index - 1].StringLength;
			}
			else
			{
				this.Model.FormulaDataInfos[index].AdressNum = this.Model.FormulaDataInfos[index - 1].AdressNum +
				                                               this.Model.FormulaDataInfos[index - 1].StringLength;
			}
		}

		private ICommand downCommand;

		public ICommand DownCommand
		{
			get
			{
				// Enabled only when the selection is not the last item, matching the guard in
				// DownItem.
				return this.downCommand ?? (this.downCommand = new DelegateCommand(
					                            () => this.DownItem(this.SelectedItem),
					                            () => this.SelectedItem != null &&
					                            this.Model.FormulaDataInfos.Count - 1 >
					                            this.Model.FormulaDataInfos.IndexOf(this.SelectedItem)));
			}
		}

		/// <summary>
		/// Mirrors UpItem. After Move, the former successor sits at index and takes the selected
		/// item's old start address, and the selected item at index + 1 starts right after the
		/// successor's block.
		/// </summary>
		private void DownItem(FormulaDataInfo formulaDataInfo)
		{
			var index = this.Model.FormulaDataInfos.IndexOf(formulaDataInfo);
			if (index >= this.Model.FormulaDataInfos.Count - 1)
			{
				return;
			}
			this.Model.FormulaDataInfos.Move(index, index + 1);
			this.Model.FormulaDataInfos[index].AdressNum = this.Model.FormulaDataInfos[index + 1].AdressNum;
			if (this.Model.FormulaDataInfos[index].IsDataGroup)
			{
				this.Model.FormulaDataInfos[index + 1].AdressNum = this.Model.FormulaDataInfos[index].AdressNum +
				                                                   this.Model.FormulaDataInfos[index].GroupLength *
				                                                   this.Model.FormulaDataInfos[index].StringLength;
			}
			else
			{
				this.Model.FormulaDataInfos[index + 1].AdressNum = this.Model.FormulaDataInfos[index].AdressNum +
				                                                   this.Model.FormulaDataInfos[index].StringLength;
			}
		}

		private ICommand insertCommand;

		public ICommand InsertCommand
		{
			get
			{
				return this.insertCommand ?? (this.insertCommand = new DelegateCommand(
					                              () => this.InsertItem(this.SelectedItem),
					                              () => this.SelectedItem != null));
			}
		}

		/// <summary>
		/// Inserts a new item before the selected one, and the new item takes over the selected
		/// item's start address.
		/// </summary>
		private void InsertItem(FormulaDataInfo formulaDataInfo)
		{
			var newdata = FormulaDataInfo.CreateAsChild();
			// With no selection or an empty list, nothing is added and no dialog opens.
			if (formulaDataInfo == null || this.Model.FormulaDataInfos.Count == 0)
			{
				newdata.AdressNum = 0;
				return;
			}
			var index = this.Model.FormulaDataInfos.IndexOf(formulaDataInfo);
			newdata.AdressNum = formulaDataInfo.AdressNum;
			newdata.Name = "";
			var windowMnager = IoC.Get<IWindowManager>();
			var dsView = new FormulaDataSetViewModel(newdata);
			this.Model.BeginEdit();
			// As in AddItem, the insert happens inside the edit level, so CancelEdit takes it back
			// out.
			this.Model.FormulaDataInfos.Insert(index, newdata);
			if (windowMnager.ShowDialog(dsView) == true)
			{
				this.Model.ApplyEdit();
				// On OK, every item after the new one, beginning with the formerly selected item,
				// moves up by the new item's size. For example, a selected item at 6 moves to 8
				// when a non-group item with StringLength 2 is inserted before it.
				for (var i = index + 1; i < this.Model.FormulaDataInfos.Count; i++)
				{
					if (newdata.IsDataGroup)
					{
						this.Model.FormulaDataInfos[i].AdressNum += newdata.GroupLength *
						                                            newdata.StringLength;
					}
					else
					{
						this.Model.FormulaDataInfos[i].AdressNum += newdata.StringLength;
					}
				}
				this.SelectedItem = newdata;
			}
			else
			{
				this.Model.CancelEdit();
			}
		}

		protected override object CreateView()
		{
			return new FormulaDataView();
		}

		// 查看配置时的帮助key
		public string HelpContextKey
		{
			get { return "FormulaData"; }
		}
	}
}

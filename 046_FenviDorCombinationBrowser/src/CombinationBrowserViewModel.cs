/*
 * Drives the combination browser over a project's component library, showing each category as a
 * tab. The toolbar adds, deletes or edits categories through dialogs and saves the library after
 * every accepted change. Import and export only show a message.
 */
using System.ComponentModel;
using Caliburn.Micro;
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Presentation;
using System.Windows;
using Torvoto.Presentation.Services;
using FenviDor.ComponentLibrary;
using FenviDor.View;
using ICSharpCode.Core;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.CombinationBrowser
{
	public class CombinationBrowserViewModel:CombinationBrowserBase<ComponentLibInfo>
	{
		/// <summary>
		/// Localized prefix used to build the default name of a new category.
		/// </summary>
		string _user=StringParser.Parse("${res:FenviDor.CombinationBrowser.CombinationBrowser.User}");
		public CombinationBrowserViewModel():base()
		{
			
		}

		/// <summary>
		/// The library's tool bar over its category tabs, in the pad and in the dialog alike.
		/// </summary>
		protected override object CreateView()
		{
			return new CombinationBrowserView();
		}
		
		#region 工具栏命令
		public override void BtnNew()
		{
			var wm=IoC.Get<IWindowManager>();
			ComponentLibCategoryInfo componentLibCategoryInfo =ComponentLibCategoryInfo.CreateAsChild();
			// The suffix starts at 1. Each category whose name is longer than two characters and
			// begins with the two-character prefix either ends the search, if prefix+_num is free,
			// or raises _num. For example, with a two-character prefix and existing categories
			// prefix+1 and prefix+2, the first match finds 1 taken and moves to 2. The second
			// match finds 2 taken and moves to 3, so the new name ends in 3.
			int _num=1;
			foreach(var category in this.Model.Category){
				if(category.Name.Length>2&&category.Name.Substring(0,2)==_user){
					if(this.Model.Category.Where(c=>c.Name==_user+_num.ToString()).FirstOrDefault()==null){
						break;
					}
					_num++;
				}
			}
			componentLibCategoryInfo.Name=_user+_num.ToString();
			var vm=new ComponentLibViewModel(componentLibCategoryInfo);
			// Nothing is added unless the dialog returns true. The new category then goes into
			// both the model and the tab list, is selected, and the library is saved.
			var result=wm.ShowDialog(vm);
			if(result==true){
				this.Model.Category.Add(componentLibCategoryInfo);
				var model=new ComponentLibCategoryViewModel(componentLibCategoryInfo);
				Items.Add(model);
				this.SelectedItem=model;
				this.Model.Save();
			}
		}
		public override void BtnDelete()
		{
			// At least one category must remain; with one or none a warning is shown and nothing
			// is removed.
			if(this.Model.Category.Count<=1){
				MessageService.Show(StringParser.Parse("${res:FenviDor.CombinationBrowser.CombinationBrowser.DeleteComponentLibNote1}"),StringParser.Parse("${res:FenviDor.CombinationBrowser.CombinationBrowser.SystemNote}"),MessageBoxButton.OK,MessageBoxImage.Exclamation);
				return;
			}
			if(this.SelectedItem!=null)
			{
				// The selected tab is matched to its category by display name, so the first
				// category with that name is the one removed after the user confirms with OK.
				var temp=this.Model.Category.Where(c=>c.Name==this.SelectedItem.DisplayName.ToString()).FirstOrDefault();
				if(temp!=null&&
				   MessageBoxResult.OK==MessageService.Show(StringParser.Parse("${res:FenviDor.CombinationBrowser.CombinationBrowser.DeleteComponentLibNote2}")+"“"+this.SelectedItem.DisplayName.ToString()+"”"+StringParser.Parse("${res:FenviDor.CombinationBrowser.CombinationBrowser.DeleteComponentLibNote3}"),
				                                         StringParser.Parse("${res:FenviDor.CombinationBrowser.CombinationBrowser.SystemNote}"),
				                                         MessageBoxButton.OKCancel,
				                                         MessageBoxImage.Question))
				{
					this.Model.Category.Remove(temp);
					this.Items.Remove(this.SelectedItem);
					this.Model.Save();
				}
			}
		}
		public override void BtnImport()
		{
			MessageService.Show("导入");
		}
		public override void BtnExport()
		{
			MessageService.Show("导出");
		}
		public override void BtnProperty()
		{
			if(this.SelectedItem!=null){
				// The category is found by the tab's display name, so the tab title must stay
				// equal to the category name.
				var info=this.Model.Category.Where(c=>c.Name==this.SelectedItem.DisplayName.ToString()).FirstOrDefault();
				if(info!=null)
				{
					var wm=IoC.Get<IWindowManager>();
					var vm=new ComponentLibViewModel(info);
					var result=wm.ShowDialog(vm);
					if(result==true){
						// After an accepted dialog the tab title is refreshed from the dialog
						// model's name, keeping the name lookup above working, and the library is
						// saved.
						info=vm.Model;
						this.SelectedItem.DisplayName=info.Name;
						this.Model.Save();
					}
				}
			}
		}
		#endregion


	}
}

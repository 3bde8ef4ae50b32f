/*
 * One category tab of the component library. It lists the category's components, and it renames or
 * deletes the selected one, saving the project's whole library afterward. It stores graphics
 * dropped on it into this category by id, and pressing on a component starts a drag that carries a
 * copy of its graphic.
 */
using FenviDor.ComponentLibrary;
using FenviDor.View;
using FenviDor.Project;
using Torvoto.Presentation;
using Torvoto.Presentation.Services;
using ICSharpCode.Core;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Interfaces;
using FenviDor.GraphicsDesigner.Operations;
using FenviDor.GraphicsDesigner.Gestures;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Caliburn.Micro;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.CombinationBrowser
{
	/// <summary>
	/// ComponentLibCategoryViewModel
	/// </summary>
	public class ComponentLibCategoryViewModel:ScreenBase<ComponentLibCategoryInfo>
	{
		public ComponentLibCategoryViewModel(ComponentLibCategoryInfo info):base()
		{
			this.Model=info;
			// The tab title is copied once here; the browser's property command sets it again
			// after a category rename.
			this.DisplayName=this.Model.Name;
		}
		ComponentInfo seletedItem=null;
		public  ComponentInfo SelectedItem
		{
			get{ return seletedItem;}
			set{
				seletedItem=value;
				NotifyOfPropertyChange(()=>SelectedItem);
			}
		}
		public void ReName()
		{
			// Both rename and delete need a selected component and otherwise only show a prompt.
			if(SelectedItem==null)
			{
				MessageService.Show(StringParser.Parse("${res:请选择组件！}"));
				return;
			}
			var windowManager=IoC.Get<IWindowManager>();
			var vm=new ReNameComponentLibViewModel(SelectedItem,SelectedItem.CategoryId);
			var result=windowManager.ShowDialog(vm);
			if(result==true){
				FsProjectService.CurrentProject.ComponentLib.Save();
			}
		}
		public void Delete()
		{
			if(SelectedItem==null)
			{
				MessageService.Show(StringParser.Parse("${res:请选择组件！}"));
				return;
			}
			// Cancel is the default answer, so the component is removed and the library saved only
			// when OK is chosen.
			if(MessageService.Show(StringParser.Parse("${res:确定删除该组件吗？}"),
			                       StringParser.Parse("${res:系统提示}"),
			                       MessageBoxButton.OKCancel,
			                       MessageBoxImage.Warning,
			                       MessageBoxResult.Cancel)==MessageBoxResult.OK){
				Model.Components.Remove(SelectedItem);
				FsProjectService.CurrentProject.ComponentLib.Save();
			}
		}
		#region View events impletament
		protected override object CreateView()
		{
			return new ComponentLibCategoryView();
		}
		public void OnDrop(object sender, DragEventArgs e)
		{
			// Only drags carrying DragDropMoveData are handled, and their data is saved into this
			// category by its id.
			if(e.Data.GetDataPresent(typeof(DragDropMoveData)))
			{
				e.Handled=true;
				var ctrl=e.Data.GetData(typeof(DragDropMoveData)) as DragDropMoveData;
				SaveToComponentLibOperation.SaveToComponentLib(ctrl.Data, this.Model.Id);
			}
		}
		public void OnDragOver(object sender, DragEventArgs e)
		{
			if(e.Data.GetDataPresent(typeof(DragDropMoveData)))
			{
				e.Handled=true;
				// Accepted drags show the copy effect; any other data is left unhandled with its
				// default effect.
				e.Effects=DragDropEffects.Copy;
			}
		}
		public void OnItemMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Marks the click handled, selects the enclosing list item, and drags a clone of the
			// component's graphic so the stored graphic is never handed to the gesture.
			e.Handled=true;
			var item=FindListBoxItem(e.Source as DependencyObject);
			System.Windows.Controls.Primitives.Selector.SetIsSelected(item,true);
			var editor=e.Source as FrameworkElement;
			var component= editor.DataContext as ComponentInfo;
			var graphicCopy=component.Graphic.Clone();
			var gesture =new DragCopyMouseGesture(new IGraphic[]{graphicCopy});
			gesture.Start(editor, e);
		}
		ListBoxItem FindListBoxItem(DependencyObject visual)
		{
			// Walks up the visual tree starting at the element's parent and returns the first
			// ListBoxItem, or null once the root is passed.
			DependencyObject o = visual;
			while (o != null)
			{
				o = VisualTreeHelper.GetParent(o);
				if (o is ListBoxItem) return o as ListBoxItem;
			}
			return null;
		}
		#endregion
	}
}

/*
 * Dialog that edits a library category's properties, keeping its view so the name text can be
 * selected once.
 */
using System.Linq;
using Caliburn.Micro;
using Torvoto.Presentation;
using Torvoto.Presentation.Services;
using FenviDor.ComponentLibrary;
using FenviDor.View;
using ICSharpCode.Core;

namespace FenviDor.CombinationBrowser
{
	/// <summary>
	/// 组件库分类信息
	/// </summary>
	public class ComponentLibViewModel : DialogScreenBase<ComponentLibCategoryInfo>
	{
		public ComponentLibViewModel(ComponentLibCategoryInfo info)
		{
			this.Model=info;
			this.DisplayName=StringParser.Parse("${res:FenviDor.CombinationBrowser.ComponentLib.Name}");
		}
				
		ComponentLibView _view;
		protected override object CreateView()
		{
			_view=new ComponentLibView();
			return _view;
		}
		bool _isFirst=true;
		/// <summary>
		/// On the first text change with a non-empty name, focuses the name box and selects all of
		/// it. After that the flag stays false, so later typing is never reselected.
		/// </summary>
		public void TextChanged()
		{
			if(_isFirst){
				if(_view!=null&&_view.TextName!=null&&_view.TextName.Text!=string.Empty)
				{
					_view.TextName.Focus();
					_view.TextName.Select(0,_view.TextName.Text.Length);
					_isFirst=false;
				}
			}
		}
	
	}
}

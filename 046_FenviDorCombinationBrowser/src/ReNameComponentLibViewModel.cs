/*
 * Dialog with a localized title that edits a component for renaming, using that component directly
 * as its model.
 */
using System.ComponentModel;
using System.Windows;
using Microsoft.Win32;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Gui;
using Torvoto.Presentation;
using System;
using Torvoto.Presentation.Services;
using FenviDor.ComponentLibrary;
using FenviDor.Project;
using FenviDor.View;
using ICSharpCode.Core;

namespace FenviDor.CombinationBrowser
{
	/// <summary>
	/// 组件信息
	/// </summary>
	public class ReNameComponentLibViewModel : DialogScreenBase<ComponentInfo>
	{
		public ReNameComponentLibViewModel(ComponentInfo info,Guid categoryId)
		{
			this.DisplayName=StringParser.Parse("${res:组件改名}");
			this.Model=info;
		}
		#region Override CreateView
		/// <summary>
		/// Returns a new rename view on each call.
		/// </summary>
		protected override object CreateView()
		{
			return new ReNameComponentLibView();
		}
		#endregion
	}
}

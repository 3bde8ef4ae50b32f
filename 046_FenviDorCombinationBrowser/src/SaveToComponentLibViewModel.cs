using System;
using FenviDor.ComponentLibrary;
using FenviDor.View;

namespace FenviDor.CombinationBrowser
{
	/// <summary>
	/// 保存到组件库: asks the name of a new component that goes into the given category. The category
	/// id is kept in the model, from which the caller reads it back with the name after OK.
	/// </summary>
	public class SaveToComponentLibViewModel : DialogScreenBase<ComponentInfo>
	{
		public SaveToComponentLibViewModel(ComponentInfo info,Guid categoryId)
		{
			this.Model=info;
			this.Model.CategoryId=categoryId;
		}
		#region Override CreateView
		protected override object CreateView()
		{
			return new SaveToComponentLibView();
		}
		#endregion
	}
}

using System;
using FenviDor.Models.HMI;

namespace FenviDor.HMIWizard
{
    public delegate void DataModelChnagedEventHandler(object sender, EventArgs args);

	public interface IConfigViewModel
	{
		/// <summary>
		/// Raised when the screen's model changes, so the wizard can react.
		/// </summary>
		event DataModelChnagedEventHandler DataModelChanged;

		/// <summary>
		/// 当前View应是第几步，包括该view绑定的ViewModel？
		/// </summary>
		object GetView(object context = null);

		/// <summary>
		/// Model是否合法
		/// </summary>
		bool ValidDataModel();

		/// <summary>
		/// 当前子项数据修改或删除后回调
		/// </summary>
		void ActionChangedEventInvoked(object currentObject, ActionType actionType);

		/// <summary>
		/// 非法模型时出错提示
		/// </summary>
		string ModelValidMessage { get; }

		/// <summary>
		/// 父级ViewModel
		/// </summary>
		IConfigViewModel ParentViewModel { get; set; }

		/// <summary>
		/// 是取消退出
		/// </summary>
		bool IsCancelWizard { get; set; }
	}
}

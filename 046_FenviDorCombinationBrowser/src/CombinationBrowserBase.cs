/*
 * Generic conductor base for the combination browser. Its toolbar commands (new, delete, property,
 * import, export) are empty virtual methods, so a derived class overrides only those it supports.
 */
using FenviDor.View;

namespace FenviDor.CombinationBrowser
{
	public abstract class CombinationBrowserBase<TModel>:ConductorBase<TModel>
	{
		protected CombinationBrowserBase() : base()
		{
		}
		/// <summary>
		/// Passes the undo, cancel-confirmation and clean-on-open flags unchanged to the conductor
		/// base.
		/// </summary>
		protected CombinationBrowserBase(TModel model,bool handleUndo=false,bool confirmCancel=false,bool forceNewUndoSession=false,bool markCleanOnOpened=false) : base(model, handleUndo, confirmCancel, forceNewUndoSession,markCleanOnOpened)
		{
			
		}
		#region 工具栏命令
		/// <summary>
		/// 新建
		/// </summary>
		public virtual void BtnNew()
		{
		}
		/// <summary>
		/// 删除
		/// </summary>
		public virtual void BtnDelete()
		{
		}
		//属性
		public virtual void BtnProperty()
		{
		}
		//导入
		public virtual void BtnImport()
		{
			
		}
		//导出
		public virtual void BtnExport()
		{
		}
		#endregion

	}
}

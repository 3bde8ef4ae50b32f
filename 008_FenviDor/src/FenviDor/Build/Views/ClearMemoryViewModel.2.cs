/*
 * A dialog screen that lets the user pick any of three memory cleanups: undo history, inactive
 * windows and system optimization. The choices are loaded from ClearMemorySetting when the screen
 * is built. Ok saves them back and runs each selected cleanup inside a wait dialog. It then forces
 * garbage collection, shows a success message and closes with true. Every flag setter re-raises
 * CanOk, so Ok stays enabled only while at least one cleanup is selected.
 */
using System;
using System.Windows;
using Reversible;
using Torvoto.Core;
using Caliburn.Micro;
using ContinuousLinq;
using ContinuousLinq.WeakEvents;
using BuildServices;
using FenviDor.Cache;
using FenviDor.UndoRedo;
using FenviDor.Asynchronous;
using ICSharpCode.SharpDevelop.Gui;

namespace FenviDor.Build.Views
{
	public sealed	class ClearMemoryViewModel : Screen
	{
		private bool _isSystemOptimize;	//系统优化
		public bool IsSystemOptimize
		{
			get { return _isSystemOptimize;}
			set
			{
				// Equal values return early so no notification is raised; a real change also
				// re-raises CanOk because CanOk depends on all three flags.
				if (value == _isSystemOptimize)
					return;

				_isSystemOptimize = value;
				NotifyOfPropertyChange(() => IsSystemOptimize);
				NotifyOfPropertyChange(() => CanOk);
			}
		}
		
		private bool _isClearUndo;	//撤销信息
		public bool IsClearUndo
		{
			get { return _isClearUndo;}
			set
			{
				if (value == _isClearUndo)
					return;
				
				_isClearUndo = value;
				NotifyOfPropertyChange(() => IsClearUndo);
				NotifyOfPropertyChange(() => CanOk);
			}
		}
		
		
		private bool _isClearWindows;	//窗口
		public bool IsClearWindows
		{
			get { return _isClearWindows;}
			set
			{
				if (value == _isClearWindows)
					return;
				
				_isClearWindows = value;
				NotifyOfPropertyChange(() => IsClearWindows);
				NotifyOfPropertyChange(() => CanOk);
			}
		}
		
		private ClearMemorySetting _settings;
		public ClearMemoryViewModel()
		{
			DisplayName = Services.Fs.StringParser.Parse("${res:FenviDor.Build.ClearMemory}");
			_settings = new ClearMemorySetting();
			_settings.Load();
			// Assigning through the properties raises notifications, so CanOk matches the loaded
			// settings; if all three load as false, Ok starts disabled.
			IsClearUndo = _settings.IsClearUndo;
			IsClearWindows = _settings.IsClearWindows;
			IsSystemOptimize = _settings.IsSystemOptimize;
		}
		
		public override object GetView(object context = null)
		{
			return new ClearMemoryView();
		}
		
		public void Ok()
		{
			using (var monitor = Services.Fs.AsynchronousWaitDialog.ShowWaitDialog(Services.Fs.StringParser.Parse("${res:FenviDor.Build.ClearMemory}")))
			{
				_settings.IsClearUndo = IsClearUndo;
				_settings.IsClearWindows = IsClearWindows;
				_settings.IsSystemOptimize = IsSystemOptimize;
				_settings.Save();
				monitor.Progress = Double.NaN;

				if (IsClearUndo)
				{
					// With no current session the undo step is skipped instead of calling
					// ClearEdits on null.
					var session = UndoRedoService.CurrentSession;
					if (session != null)
						session.ClearEdits();
				}
				
				if (IsClearWindows)
				{
					WorkbenchSingleton.Workbench.CloseUnActivatedViews();
				}

				if (IsSystemOptimize)
				{
					CacheManager.Instance.Optimize();//优化缓存
					HmiServiceContainer.Instance().Reset();
					BuildService.Instance.GetHmiContext().Services.Reset();
					// Unlike the HMI context, the sub-CPU context may be null, so its reset is
					// conditional.
					var subCpuContext = BuildService.Instance.GetSubCpuContext();
					if (subCpuContext != null)
						subCpuContext.Services.Reset();
				}

				WeakPropertyChangedEventManager.RemoveCollectedEntries();//移除无效监听
				// Collect, then wait for finalizers, then collect again, so that objects freed by
				// the finalizers that just ran are also reclaimed.
				GC.Collect();//回收内存
				GC.WaitForPendingFinalizers();//等待回收完成
				GC.Collect();
			}
			// The message appears only after the using block has disposed the wait dialog.
			System.Windows.Forms.MessageBox.Show(Services.Fs.StringParser.Parse("${res:FenviDor.Build.ClearSuccessfully}"));
			TryClose(true);
		}
		
		
		public bool CanOk{get { return IsClearUndo || IsClearWindows || IsSystemOptimize;}}

		public void Cancel()
		{
			TryClose(false);
		}
	}
}

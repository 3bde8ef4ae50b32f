/*
 * Static entry points registered by name through ServiceAttribute that expose the current
 * project's component library. One opens the save-to-library dialog for a new component and
 * reports its chosen name and category. The others look up one category by id or return all
 * categories.
 */
using System;
using Torvoto.Core;
using Torvoto.Presentation.Services;
using FenviDor.ComponentLibrary;
using FenviDor.GraphicsDesigner.Interfaces;
using FenviDor.Project;
using Caliburn.Micro;

namespace FenviDor.CombinationBrowser
{
	public static class CombinationService
	{
		[ServiceAttribute("HMI.SaveToComponentLib")]
		public static  SaveToComponentLibResult OpenSaveToComponentLib(Guid categoryId)
		{
			IWindowManager windowManager=IoC.Get<IWindowManager>();
			var vm=new SaveToComponentLibViewModel(ComponentInfo.CreateAsChild(),categoryId);
			var result=windowManager.ShowDialog(vm);
			// A dialog result of false or null yields the fail result.
			if(result==true){
				return SaveToComponentLibResult.CreateSuccessResult(vm.Model.Name,vm.Model.CategoryId);
			}else{
				return SaveToComponentLibResult.CreateFailResult();
			}
		}
		[ServiceAttribute("HMI.GetComponentLibCategoryInfo")]
		public static  ComponentLibCategoryInfo GetComponentLibCategoryInfo(Guid categoryId)
		{
			// Returns null when the library or its category list is missing or empty, and also
			// when no category has the given id.
			if(FsProjectService.CurrentProject.ComponentLib!=null&&FsProjectService.CurrentProject.ComponentLib.Category!=null&&FsProjectService.CurrentProject.ComponentLib.Category.Count>0)
			{
				foreach(var c in FsProjectService.CurrentProject.ComponentLib.Category){
					if(c.Id==categoryId)
						return c;
				}
			}
			return null;
		}
		[ServiceAttribute("HMI.GetComponentLib")]
		public static  ComponentLibCategoryCollection GetComponentLib()
		{
			// An empty category collection is reported as null, not as an empty collection.
			if(FsProjectService.CurrentProject.ComponentLib!=null&&FsProjectService.CurrentProject.ComponentLib.Category!=null&&FsProjectService.CurrentProject.ComponentLib.Category.Count>0)
			{
				return FsProjectService.CurrentProject.ComponentLib.Category;
			}
			return null;
		}
	}
}

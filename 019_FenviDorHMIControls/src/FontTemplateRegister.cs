/*
 * Registers the font template service when an HMI project's services are built. It rejects null
 * arguments with ArgumentNullException, then resolves a FontTemplateService from the IoC container
 * and attaches it to the project's font template config. Finally it adds the service to the
 * container under IFontTemplateService.
 */
using System;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Project;
using FenviDor.Hmi.Main;
using Action = System.Action;
using Torvoto.Infrastructure;
namespace FenviDor.HMI.Controls
{
	/// <summary>
	/// Description of FontTemplateRegister.
	/// </summary>
	public class FontTemplateRegister : IHmiProjectServiceRegister
	{
		public void Register(FsServiceContainer serviceContainer, FsProject project, IHmiProject hmiProject)
		{
			if (serviceContainer == null)
			{
				throw new ArgumentNullException("serviceContainer");
			}

			if (project is null)
			{
				throw new ArgumentNullException("project");
			}

			if (hmiProject is null)
			{
				throw new ArgumentNullException("hmiProject");
			}

			var fontTemplateService = IoC.Resolve<FontTemplateService>();
			
			fontTemplateService.Attach(project.HMIConfigInfo.FontTemplateConfigInfo);
			
			serviceContainer.AddService(typeof(IFontTemplateService), fontTemplateService);
		}
	}
}

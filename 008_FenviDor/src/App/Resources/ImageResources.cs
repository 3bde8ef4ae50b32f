using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace App.Resources
{
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
	[DebuggerNonUserCode]
	internal class ImageResources
	{
		private static System.Resources.ResourceManager resourceManager;

		private static object resourceCulture;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal ImageResources()
		{
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static System.Resources.ResourceManager ResourceManager
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				if ((object)resourceManager == null)
				{
					resourceManager = new System.Resources.ResourceManager("fB39hsqUK8qaBmX9OQ.WxNZ2TV6rChh4Ocnvu", typeof(ImageResources).Assembly);
				}
				return resourceManager;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		internal static CultureInfo GetCulture()
		{
			return (CultureInfo)resourceCulture;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[SpecialName]
		internal static void SetCulture(object a)
		{
			resourceCulture = a;
		}

		[SpecialName]
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap GetBusyImage()
		{
			return (Bitmap)(GetResourceObject(GetResourceManager(), "Busy", resourceCulture));
		}

		[SpecialName]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static Bitmap GetCameraOfflineImage()
		{
			return (Bitmap)(GetResourceObject(GetResourceManager(), "CameraOffline", resourceCulture));
		}

		[SpecialName]
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap GetCameraOnlineImage()
		{
			return (Bitmap)(GetResourceObject(GetResourceManager(), "CameraOnline", resourceCulture));
		}

		[SpecialName]
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Bitmap GetCpuDeviceMirrorImage()
		{
			return (Bitmap)(GetResourceObject(GetResourceManager(), "CpuDeviceMirror", resourceCulture));
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[SpecialName]
		internal static Bitmap GetLostConnectionImage()
		{
			return (Bitmap)(GetResourceObject(GetResourceManager(), "LostConnection", resourceCulture));
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetResourceManager()
		{
			return ResourceManager;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetResourceObject(object a, object b, object c)
		{
			return ((System.Resources.ResourceManager)a).GetObject((string)b, (System.Globalization.CultureInfo)c);
		}
	}
}

using System;
using FenviDor.Hmi.Components;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components
{
	/// <summary>
	/// 根图元容器基类
	/// </summary>
	[Serializable]
	public abstract class RootGraphicContainerBaseModel : GraphicContainerBaseModel
	{
	}
}

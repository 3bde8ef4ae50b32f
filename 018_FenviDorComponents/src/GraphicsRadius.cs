using System;
using System.Reflection;
using Csla;
using FenviDor.Hmi.Models.Components;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Model;
using FenviDor.Services.Fs;
using System.Xml.Serialization;
using FenviDor.Components.Graphicses;

namespace FenviDor.Components
{
	/// <summary>
	/// GraphicsRadius (editable child object).
	/// </summary>
	[Serializable]
	public class GraphicsRadius : XmlModelBase<GraphicsRadius>, IGraphicRadiusModel
	{
		#region Properties
		
		public static readonly PropertyInfo<bool> UseRadiusProperty = RegisterProperty<bool>(c => c.UseRadius);
		/// <summary>
		/// 获取并设置 圆角
		/// </summary>
		public bool UseRadius
		{
			get { return GetProperty<bool>(UseRadiusProperty); }
			set { SetProperty<bool>(UseRadiusProperty, value); }
		}

		public static readonly PropertyInfo<RadiusType> RadiusTypeProperty = RegisterProperty<RadiusType>(c => c.RadiusType);
		/// <summary>
		/// 获取并设置 弧度类型
		/// </summary>
		public RadiusType RadiusType
		{
			get { return GetProperty<RadiusType>(RadiusTypeProperty); }
			set { SetProperty<RadiusType>(RadiusTypeProperty, value); }
		}

		public static readonly PropertyInfo<double> RadiusProperty = RegisterProperty<double>(c => c.Radius);
		/// <summary>
		/// 获取并设置 弧度
		/// </summary>
		public double Radius
		{
			get { return GetProperty<double>(RadiusProperty); }
			set { SetProperty<double>(RadiusProperty, value); }
		}
		
		
		#endregion

		#region Factory Methods

		/// <summary>
		/// Private so that instances come only through the DataPortal factories below, which run
		/// CSLA's child create and fetch steps.
		/// </summary>
		private GraphicsRadius()
		{
		}

		/// <summary>
		/// Factory method. Creates a new <see cref="GraphicsRadius"/> object, that is a child of its parent.
		/// </summary>
		/// <returns>A reference to the created <see cref="GraphicsRadius"/> object.</returns>
		public static GraphicsRadius CreateAsChild()
		{
			return DataPortal.CreateChild<GraphicsRadius>();															 
		}

		/// <summary>
		/// Factory method. Loads a <see cref="GraphicsRadius"/> object with the supplied dto.
		/// </summary>
		/// <returns>A reference to the fetched <see cref="GraphicsRadius"/> object.</returns>
		public static GraphicsRadius FetchAsChild(GraphicsRadiusDto graphicsRadiusDto)
		{
			return DataPortal.FetchChild<GraphicsRadius>(graphicsRadiusDto);
		}

		/// <summary>
		/// Load <see cref="GraphicsRadius"/> object properties from the supplied dto.
		/// </summary>
		[Obfuscation]
		private void Child_Fetch(GraphicsRadiusDto graphicsRadiusDto)
		{
			// A null record is rejected at once rather than leaving the object half loaded.
			if (graphicsRadiusDto == null)
			{
				throw new ArgumentNullException("graphicsRadiusDto");
			}
			
			// Bypassing property checks lets the stored values load without raising rules or
			// change notifications for each field.
			using (BypassPropertyChecks)
			{
				UseRadius = graphicsRadiusDto.UseRadius;
				// The stored radius type goes through FromDto, so the storage and model enum types
				// can differ without changing this class.
				RadiusType = graphicsRadiusDto.RadiusType.FromDto();
				Radius = graphicsRadiusDto.Radius;
			}
		}
		
		/// <summary>
		/// Save <see cref="GraphicsRadius"/> object properties to the supplied dto.
		/// </summary>
		public void Save(GraphicsRadiusDto graphicsRadiusDto)
		{
			// The target record must be created by the caller; this method only fills it in.
			if (graphicsRadiusDto == null)
			{
				throw new ArgumentNullException("graphicsRadiusDto");
			}
			
			graphicsRadiusDto.UseRadius = UseRadius;
			// ToDto mirrors the FromDto call in Child_Fetch, so a saved value reads back as the
			// same RadiusType.
			graphicsRadiusDto.RadiusType = RadiusType.ToDto();
			graphicsRadiusDto.Radius = Radius;
		}
		
		#endregion
	}
}

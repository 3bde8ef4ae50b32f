using System;
using System.Reflection;
using Csla;
using FenviDor.Hmi.Models.Components;
using System.Windows.Media;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using System.Xml.Serialization;
using FenviDor.Model;
using FenviDor.Components.Graphicses;

namespace FenviDor.Components
{
	/// <summary>
	/// Editable child model for a drop shadow: on/off flag, colour as text and an X and Y offset.
	/// </summary>
	[Serializable]
	public class GraphicsShadow : XmlModelBase<GraphicsShadow>, IGraphicShadowModel
	{
		#region Properties
		
		public static readonly PropertyInfo<bool> UseShadowProperty = RegisterProperty<bool>(c => c.UseShadow);
		/// <summary>
		/// 获取并设置 阴影
		/// </summary>
		public bool UseShadow
		{
			get { return GetProperty<bool>(UseShadowProperty); }
			set { SetProperty<bool>(UseShadowProperty, value); }
		}

		public static readonly PropertyInfo<string> ShadowColorProperty = RegisterProperty<string>(c => c.ShadowColor);
		/// <summary>
		/// 获取并设置 阴影颜色
		/// </summary>
		public string ShadowColor
		{
			get { return GetProperty<string>(ShadowColorProperty); }
			set { SetProperty<string>(ShadowColorProperty, value); }
		}

		/// <summary>
		/// 获取阴影颜色
		/// </summary>
		public Color GetShadowColor()
		{
			// ShadowColor is parsed by WPF's ColorConverter, so it takes a colour name such as
			// "Black" or a hex form such as "#FF000000". A null or unparsable string throws from
			// the converter before the null check is reached.
			object colorObject = ColorConverter.ConvertFromString(ShadowColor);
			if (colorObject != null)
			{
				return (Color)colorObject;
			}
			// Reached only if the converter returns null; the message carries the text that
			// failed.
			throw new InvalidOperationException("Cannot Convert Color." + ShadowColor);
		}

		/// <summary>
		/// 获取阴影对象
		/// </summary>
		public TShadow GetShadow(int colotBits)
		{
			// The colour is parsed on every call, so a bad ShadowColor fails here rather than when
			// it is set.
			return new TShadow(GetShadowColor(), ShadowX, ShadowY, colotBits);
		}
		
		public static readonly PropertyInfo<double> ShadowXProperty = RegisterProperty<double>(c => c.ShadowX);
		public double ShadowX
		{
			get { return GetProperty<double>(ShadowXProperty); }
			set { SetProperty<double>(ShadowXProperty, value); }
		}

		public static readonly PropertyInfo<double> ShadowYProperty = RegisterProperty<double>(c => c.ShadowY);
		public double ShadowY
		{
			get { return GetProperty<double>(ShadowYProperty); }
			set { SetProperty<double>(ShadowYProperty, value); }
		}
		
		#endregion

		#region Factory Methods

		private GraphicsShadow()
		{
		}

		/// <summary>
		/// Factory method. Creates a new <see cref="GraphicsShadow"/> object, that is a child of its parent.
		/// </summary>
		/// <returns>A reference to the created <see cref="GraphicsShadow"/> object.</returns>
		public static GraphicsShadow CreateAsChild()
		{
			return DataPortal.CreateChild<GraphicsShadow>();															 
		}
	
		/// <summary>
		/// A new shadow defaults to black with a 4 by 4 offset, while UseShadow stays false until
		/// turned on.
		/// </summary>
		protected override void Child_Create()
		{
			using (BypassPropertyChecks)
			{
				ShadowColor = "Black";
				ShadowX = 4d;
				ShadowY = 4d;
			}

			// Base create logic runs after the defaults are in place.
			base.Child_Create();
		}
		
		/// <summary>
		/// Factory method. Loads a <see cref="GraphicsShadow"/> object with the supplied dto.
		/// </summary>
		/// <returns>A reference to the fetched <see cref="GraphicsShadow"/> object.</returns>
		public static GraphicsShadow FetchAsChild(GraphicsShadowDto graphicsShadowDto)
		{
			return DataPortal.FetchChild<GraphicsShadow>(graphicsShadowDto);
		}

		/// <summary>
		/// Load <see cref="GraphicsShadow"/> object properties from the supplied dto.
		/// </summary>
		[Obfuscation]
		private void Child_Fetch(GraphicsShadowDto graphicsShadowDto)
		{
			if (graphicsShadowDto == null)
			{
				throw new ArgumentNullException("graphicsShadowDto");
			}
			
			// Stored values are copied as they are; the colour text is not parsed on load.
			using (BypassPropertyChecks)
			{
				UseShadow = graphicsShadowDto.UseShadow;
				ShadowColor = graphicsShadowDto.ShadowColor;
				ShadowX = graphicsShadowDto.ShadowX;
				ShadowY = graphicsShadowDto.ShadowY;
			}
		}
		
		/// <summary>
		/// Save <see cref="GraphicsShadow"/> object properties to the supplied dto.
		/// </summary>
		public void Save(GraphicsShadowDto graphicsShadowDto)
		{
			// The caller owns the record; a null one is refused.
			if (graphicsShadowDto == null)
			{
				throw new ArgumentNullException("graphicsShadowDto");
			}
			
			graphicsShadowDto.UseShadow = UseShadow;
			graphicsShadowDto.ShadowColor = ShadowColor;
			graphicsShadowDto.ShadowX = ShadowX;
			graphicsShadowDto.ShadowY = ShadowY;
		}
        #endregion
    }
}

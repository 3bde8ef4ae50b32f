using System;
using System.Reflection;
using Csla;
using FenviDor.Hmi.Models.Components;
using FenviDor.GraphicsDesigner.Presentation.Media;
using System.Xml.Serialization;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.Model;
using FenviDor.Components.Graphicses;

namespace FenviDor.Components
{
	/// <summary>
	/// Editable child model for a shape's rotation: a pivot position and an angle.
	/// </summary>
	[Serializable]
	public class GraphicsRotate : XmlModelBase<GraphicsRotate>, IGraphicRotateModel
	{
		#region Properties
		
		public static readonly PropertyInfo<RotatePositionType> RotatePositionProperty = RegisterProperty<RotatePositionType>(c => c.RotatePosition);
		/// <summary>
		/// 获取并设置 旋转点位置
		/// </summary>
		public RotatePositionType RotatePosition
		{
			get { return GetProperty<RotatePositionType>(RotatePositionProperty); }
            set { SetProperty<RotatePositionType>(RotatePositionProperty, value); }
		}

		public static readonly PropertyInfo<double> AngleProperty = RegisterProperty<double>(c => c.Angle);
		/// <summary>
		/// 获取并设置 角度
		/// </summary>
		public double Angle
		{
			get { return GetProperty<double>(AngleProperty); }
			set { SetProperty<double>(AngleProperty, value); }
		}

		/// <summary>
		/// 获取旋转信息
		/// </summary>
		public TRotate GetRotate()
		{
			// The pivot and angle are combined into one TRotate by MediaHelper; this object stores
			// the two values separately.
			return MediaHelper.GetTRotate(RotatePosition, Angle);
		}
		
		#endregion

		#region Factory Methods

		private GraphicsRotate()
		{
		}
		
		/// <summary>
		/// Factory method. Creates a new <see cref="GraphicsRotate"/> object, that is a child of its parent.
		/// </summary>
		/// <returns>A reference to the created <see cref="GraphicsRotate"/> object.</returns>
		public static GraphicsRotate CreateAsChild()
		{
			return DataPortal.CreateChild<GraphicsRotate>();															 
		}

		/// <summary>
		/// A new rotation pivots on the centre by default; the angle keeps the default value of
		/// double.
		/// </summary>
		protected override void Child_Create()
		{
			// Checks are bypassed so that the default does not count as a user edit or trigger
			// rules.
			using (BypassPropertyChecks)
			{
				RotatePosition = RotatePositionType.Center;
			}

			// The base call runs after the default is set, so any base create logic sees the
			// centre position.
			base.Child_Create();
		}
		
		/// <summary>
		/// Factory method. Loads a <see cref="GraphicsRotate"/> object with the supplied dto.
		/// </summary>
		/// <returns>A reference to the fetched <see cref="GraphicsRotate"/> object.</returns>
		public static GraphicsRotate FetchAsChild(GraphicsRotateDto graphicsRotateDto)
		{
			return DataPortal.FetchChild<GraphicsRotate>(graphicsRotateDto);
		}

		/// <summary>
		/// Load <see cref="GraphicsRotate"/> object properties from the supplied dto.
		/// </summary>
		[Obfuscation]
		private void Child_Fetch(GraphicsRotateDto graphicsRotateDto)
		{
			// Loading from a null record is refused with an exception.
			if (graphicsRotateDto == null)
			{
				throw new ArgumentNullException("graphicsRotateDto");
			}
			
			using (BypassPropertyChecks)
			{
				// The pivot position is converted from its storage form; Save converts it back
				// with ToDto.
				RotatePosition = graphicsRotateDto.RotatePosition.FromDto();
				Angle = graphicsRotateDto.Angle;
			}
		}
		
		/// <summary>
		/// Save <see cref="GraphicsRotate"/> object properties to the supplied dto.
		/// </summary>
		public void Save(GraphicsRotateDto graphicsRotateDto)
        {
            // The caller supplies the record to fill; a null one is refused.
            if (graphicsRotateDto == null)
            {
                throw new ArgumentNullException("graphicsRotateDto");
            }

            graphicsRotateDto.RotatePosition = RotatePosition.ToDto();
            graphicsRotateDto.Angle = Angle;
		}
		
		#endregion
	}
}

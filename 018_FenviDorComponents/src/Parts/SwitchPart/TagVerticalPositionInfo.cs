/*
 * Stores the vertical placement of a switch part's text as an alignment type and a margin.
 * Instances are made only through CreateAsChild, which defaults the alignment to Center, or
 * through FetchAsChild, which reads a DTO. Save writes both values back, converting the alignment
 * with ToDto, while fetch converts it with FromDto.
 */
namespace FenviDor.Components.Parts.SwitchPart
{
	using System;
	using Csla;
	using Torvoto.Annotations;
	using FenviDor.Hmi.Components.Parts.SwitchPart;
	using FenviDor.Model;

	/// <summary>
	/// 文字垂直定位数据模型。
	/// </summary>
	[Serializable]
	public class TagVerticalPositionInfo : XmlModelBase<TagVerticalPositionInfo>, ITagVerticalPositionModel
	{
		#region Model Properties

		#region TagVerticalAlignmentType

		/// <summary>
		/// TagVerticalAlignmentType 属性。
		/// </summary>
		public static readonly PropertyInfo<TagVerticalAlignmentType> TagVerticalAlignmentTypeProperty =
			RegisterProperty<TagVerticalAlignmentType>(c => c.TagVerticalAlignmentType);

		/// <summary>
		/// Gets or sets the TagVerticalAlignmentType.
		/// </summary>
		/// <value>The TagVerticalAlignmentType.</value>
		public TagVerticalAlignmentType TagVerticalAlignmentType
		{
			get { return GetProperty(TagVerticalAlignmentTypeProperty); }
			set { SetProperty(TagVerticalAlignmentTypeProperty, value); }
		}

		#endregion TagVerticalAlignmentType

		#region Margin

		/// <summary>
		/// Margin 属性。
		/// </summary>
		public static readonly PropertyInfo<double> MarginProperty = RegisterProperty<double>(c => c.Margin);

		/// <summary>
		/// Gets or sets the Margin.
		/// </summary>
		/// <value>The Margin.</value>
		public double Margin
		{
			get { return GetProperty(MarginProperty); }
			set { SetProperty(MarginProperty, value); }
		}

		#endregion Margin

		#endregion Model Properties
		
		#region Constructors

		/// <summary>
		/// Private, so instances come only from the data portal factory methods, which run
		/// Child_Create or Child_Fetch.
		/// </summary>
		private TagVerticalPositionInfo()
		{
			/* Require use of factory methods */
		}

		#endregion

		#region Methods

		#region Factory Methods

		public static TagVerticalPositionInfo CreateAsChild()
		{
			return DataPortal.CreateChild<TagVerticalPositionInfo>();
		}

		protected override void Child_Create()
		{
			using (BypassPropertyChecks)
			{
				// Center is the starting alignment, and Margin keeps the double default of 0.
				// Bypassing checks sets the alignment without running rules or raising change
				// notices.
				TagVerticalAlignmentType = TagVerticalAlignmentType.Center;
			}
			base.Child_Create();
		}

		#endregion

		#region DataPortal

		public static TagVerticalPositionInfo FetchAsChild(TagVerticalPositionInfoDto tagVerticalPositionInfoDto)
		{
			// Goes through the data portal, which calls Child_Fetch with the DTO.
			return DataPortal.FetchChild<TagVerticalPositionInfo>(tagVerticalPositionInfoDto);
		}

		[System.Reflection.Obfuscation]
		private void Child_Fetch(TagVerticalPositionInfoDto tagVerticalPositionInfoDto)
		{
			// A null DTO throws before any property is touched.
			if (tagVerticalPositionInfoDto == null)
			{
				throw new ArgumentNullException("tagVerticalPositionInfoDto");
			}

			using (BypassPropertyChecks)
			{
				// The DTO alignment is converted to the model enum by FromDto; Save uses ToDto for
				// the opposite direction.
				TagVerticalAlignmentType = tagVerticalPositionInfoDto.TagVerticalAlignmentType.FromDto();
				Margin = tagVerticalPositionInfoDto.Margin;
			}
		}

		public void Save(TagVerticalPositionInfoDto tagVerticalPositionInfoDto)
		{
			if (tagVerticalPositionInfoDto == null)
			{
				throw new ArgumentNullException("tagVerticalPositionInfoDto");
			}

			// Writes the same two fields that Child_Fetch reads.
			tagVerticalPositionInfoDto.TagVerticalAlignmentType = TagVerticalAlignmentType.ToDto();
			tagVerticalPositionInfoDto.Margin = Margin;
		}
		#endregion

		#endregion Methods
	}
}

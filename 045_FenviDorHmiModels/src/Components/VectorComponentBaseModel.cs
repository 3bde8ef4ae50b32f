/*
 * Adds the graph-library flag to component models and copies it to and from a
 * VectorComponentBaseDto. The rest of the component data is handed to the ComponentBaseModel load
 * and save code.
 */
using System;
using FenviDor.Components;
using FenviDor.Components.Graphicses;

namespace FenviDor.Hmi.Models.Components
{
	/// <summary>
	/// 提供向量图组件的基本信息。
	/// </summary>
	[Serializable]
	public abstract class VectorComponentBaseModel : ComponentBaseModel
	{
		/// <summary>
		/// 指示组件是否属于图形库图元。
		/// </summary>
		/// <value><c>true</c>属于图形库图元，否则属于风格库子构件，὎默认值为<c>default(bool)</c>。</value>
		public bool IsGraphLibraryComponent { get; set; }

		/// <summary>
		/// There is no null check here, unlike Save, so callers must pass a DTO. The flag is set
		/// before the base fields are loaded.
		/// </summary>
		protected void LoadCore(VectorComponentBaseDto vectorComponentBaseDto)
		{
			IsGraphLibraryComponent = vectorComponentBaseDto.IsGraphLibraryComponent;

			base.LoadCore(vectorComponentBaseDto);
		}

		protected void Save(VectorComponentBaseDto vectorComponentBaseDto)
		{
			if (vectorComponentBaseDto == null)
				throw new ArgumentNullException("vectorComponentBaseDto");

			vectorComponentBaseDto.IsGraphLibraryComponent = IsGraphLibraryComponent;

			// The flag is written first, then the base Save fills the remaining component fields
			// on the same DTO.
			base.Save(vectorComponentBaseDto);
		}
	}
}

/*
 * Holds a data block's channel settings as a CSLA child object: an auto-address flag and a child
 * collection of channel items. New instances come from CreateAsChild, whose Child_Create sets the
 * flag to true and makes an empty collection. Loaded instances come from FetchAsChild, which
 * copies values from a DTO. Save writes the state back into a DTO supplied by the caller.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Csla;
using FenviDor.Hmi.Components.Parts.DataBlockPart;
using FenviDor.Model;

namespace FenviDor.Components.Parts.DataBlockPart
{
	[Serializable]
	public class DataBlockChannelInfo : XmlModelBase<DataBlockChannelInfo>, IDataBlockChannelModel
	{
		#region Properties

		#region Property IsAutoAddress

		public static readonly PropertyInfo<bool> IsAutoAddressProperty = RegisterProperty<bool>(c => c.IsAutoAddress);

		public bool IsAutoAddress
		{
			get { return GetProperty(IsAutoAddressProperty); }
			set { SetProperty(IsAutoAddressProperty, value); }
		}

		#endregion

		#region Property ChannelItemInfoCollection

		/// <summary>
		/// Registered as a child relationship, so CSLA tracks the collection's edit state and
		/// passes its change events up through this object to the parent.
		/// </summary>
		public static readonly PropertyInfo<DataBlockChannelItemInfoCollection> ChannelItemInfoCollectionProperty = RegisterProperty<DataBlockChannelItemInfoCollection>(c => c.ChannelItemInfoCollection, RelationshipTypes.Child);

		public DataBlockChannelItemInfoCollection ChannelItemInfoCollection
		{
			get { return GetProperty(ChannelItemInfoCollectionProperty); }
			private set { SetProperty(ChannelItemInfoCollectionProperty, value); }
		}

		#endregion

		#region IDataBlockChannelModel Members

		/// <summary>
		/// Exposes the same collection through the interface as a sequence of item models, so
		/// interface callers can read the items but cannot replace the collection.
		/// </summary>
		IEnumerable<IDataBlockChannelItemModel> IDataBlockChannelModel.ChannelItemInfoCollection
		{
			get { return ChannelItemInfoCollection; }
		}

		#endregion
		#endregion

		#region Factory methods

		/// <summary>Creates this instance.</summary>
		private DataBlockChannelInfo()
		{ }

		/// <summary>Creates the as a child of DataBlockInfo.</summary>
		/// <returns>The created DataBlockChannelInfo instance. </returns>
		public static DataBlockChannelInfo CreateAsChild()
		{
			return DataPortal.CreateChild<DataBlockChannelInfo>();
		}

		protected override void Child_Create()
		{
			// Inside this block the setters skip business rules and authorization checks, so the
			// private setter can assign defaults during creation.
			using (BypassPropertyChecks)
			{
				IsAutoAddress = true;
				ChannelItemInfoCollection = DataBlockChannelItemInfoCollection.CreateAsChild();
			}
			base.Child_Create();
		}

		#endregion

		#region DataPortal methods

		public static DataBlockChannelInfo FetchAsChild(DataBlockChannelInfoDto dataBlockChannelInfoDto)
		{
			return DataPortal.FetchChild<DataBlockChannelInfo>(dataBlockChannelInfoDto);
		}

		[Obfuscation]
		void Child_Fetch(DataBlockChannelInfoDto dataBlockChannelInfoDto)
		{
			if (dataBlockChannelInfoDto == null)
			{
				throw new ArgumentNullException("dataBlockChannelInfoDto");
			}

			using (BypassPropertyChecks)
			{
                IsAutoAddress = dataBlockChannelInfoDto.IsAutoAddress;
				// The fetch path does not run Child_Create. When the DTO has no item list, the
				// collection is never assigned and stays null, which is why Save and the parent's
				// display-name code check for null.
				if (dataBlockChannelInfoDto.ChannelItemInfoCollection != null)
				{
					ChannelItemInfoCollection = DataBlockChannelItemInfoCollection.FetchAsChild(dataBlockChannelInfoDto.ChannelItemInfoCollection);
				}
			}
		}

		public void Save(DataBlockChannelInfoDto dataBlockChannelInfoDto)
		{
			if (dataBlockChannelInfoDto == null)
			{
				throw new ArgumentNullException("dataBlockChannelInfoDto");
			}

			dataBlockChannelInfoDto.IsAutoAddress = IsAutoAddress;
			if (ChannelItemInfoCollection != null)
			{
				// A missing DTO list is created with a capacity equal to the current item count.
				// An existing list is passed on as it is to the collection's Save.
				if (dataBlockChannelInfoDto.ChannelItemInfoCollection == null)
				{
					dataBlockChannelInfoDto.ChannelItemInfoCollection = new List<DataBlockChannelItemInfoDto>(ChannelItemInfoCollection.Count);
				}
				ChannelItemInfoCollection.Save(dataBlockChannelInfoDto.ChannelItemInfoCollection);
			}
		}
		#endregion
	}
}

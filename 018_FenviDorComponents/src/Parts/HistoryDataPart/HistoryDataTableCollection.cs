using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Csla;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons.Collections;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Model;

namespace FenviDor.Components.Parts.HistoryDataPart
{
	/// <summary>
	/// List of the columns of one history-data table. Order matters: ReOrder puts the columns in
	/// the order of HistoryDataTableTypes.
	/// </summary>
	[Serializable]
	public class HistoryDataTableCollection : XmlModelList<HistoryDataTableCollection, HistoryDataTableInfo>
	{
		#region 构造函数

		/// <summary>
		/// 创建新对象
		/// </summary>
		/// <returns></returns>
		public static HistoryDataTableCollection CreateAsChild()
		{
			return DataPortal.CreateChild<HistoryDataTableCollection>();
		}

		/// <summary>
		/// 基于IEnumable参数还原对象
		/// </summary>
		/// <param name="historyDataTableInfoDtoList"></param>
		/// <returns></returns>
		public static HistoryDataTableCollection FetchAsChild(IEnumerable<HistoryDataTableInfoDto> historyDataTableInfoDtoList)
		{
			return DataPortal.FetchChild<HistoryDataTableCollection>(historyDataTableInfoDtoList);
		}

		/// <summary>
		/// 私有构造函数强制使用工厂方法
		/// </summary>
		HistoryDataTableCollection()
		{ //forceuse factory method to create object.
		}

		/// <summary>
		/// 初始化对象
		/// </summary>
		/// <param name="historyDataTableInfoDtoList"></param>
		[Obfuscation]
		[UsedImplicitly]
		private void Child_Fetch(IEnumerable<HistoryDataTableInfoDto> historyDataTableInfoDtoList)
		{
			// Null input throws, but an empty sequence gives an empty collection. Columns keep the
			// order of the input.
			if(historyDataTableInfoDtoList == null)
			{
				throw new ArgumentNullException("historyDataTableInfoDtoList");
			}
			foreach(HistoryDataTableInfoDto historyDatateTableInfoDto in historyDataTableInfoDtoList)
			{
				HistoryDataTableInfo temp = HistoryDataTableInfo.FetchAsChild(historyDatateTableInfoDto);
				Add(temp);
			}
		}

		#endregion

		/// <summary>
		/// 保存对象
		/// </summary>
		/// <param name="historyDataTableInfoDtoList"></param>
		public void Save(ICollection<HistoryDataTableInfoDto> historyDataTableInfoDtoList)
		{
			if(historyDataTableInfoDtoList == null)
			{
				throw new ArgumentNullException("historyDataTableInfoDtoList");
			}
			// Entries are appended to the given collection, which is not cleared first. Passing in
			// a filled list keeps its old entries ahead of these.
			foreach(HistoryDataTableInfo temp in this)
			{
				HistoryDataTableInfoDto historyDatateTableInfoDto = new HistoryDataTableInfoDto();
				temp.Save(historyDatateTableInfoDto);
				historyDataTableInfoDtoList.Add(historyDatateTableInfoDto);
			}
		}

		/// <summary>
		/// 按照行序、系列、日期、时间、通道的顺序进行排序
		/// </summary>
		public void ReOrder()
		{
			// The types are taken in reverse, and each one found is moved to the front, so the
			// last one moved ends up first: the Channel column is moved first and the RowNo column
			// last, giving RowNo, Series, Date, Time, Channel from index 0 (RowNo stands last in
			// HistoryDataTableTypes, where the build reads it as 4).
			IEnumerable<HistoryDataTableTypes> enumerable = new[] { HistoryDataTableTypes.Channel, HistoryDataTableTypes.Time, HistoryDataTableTypes.Date, HistoryDataTableTypes.Series, HistoryDataTableTypes.RowNo };
			// Select is lazy, so each IndexOf runs after the previous Move and sees the current
			// positions. Only the first column of each type is moved; any later columns of the
			// same type stay behind the moved ones in their relative order. A type without a
			// column (Channel before a data source is chosen) is skipped.
			foreach(int index in enumerable.Select(i => this.IndexOf(x => x.HistoryDataTableType == i)).Where(index => index >= 0))
			{
				this.Move(index, 0);
			}
		}
		/// <summary>
		/// 按照行序、系列、日期、时间、通道的顺序进行排序
		/// </summary>
		public void ReOrderHisTory(HistoryDataTableCollection historyDataTableInfos)
		{
			IEnumerable<HistoryDataTableTypes> enumerable = Enum.GetValues(typeof(HistoryDataTableTypes)).Cast<HistoryDataTableTypes>().Reverse();
			// The indexes are looked up in the argument collection but applied to this collection.
			// The two must therefore hold the same columns in the same positions.
			foreach(int index in enumerable.Select(i => historyDataTableInfos.IndexOf(x => x.HistoryDataTableType == i)))
			{
				this.Move(index, 0);
			}
		}
	}
}

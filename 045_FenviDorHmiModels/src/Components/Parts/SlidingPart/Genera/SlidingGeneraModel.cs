/*
 * Holds the value settings of a sliding part: its type and directions, minimum and maximum
 * numbers, angle range, scale, step, focus order, and read and write addresses. Load builds a
 * model from a SlidingGeneraInfoDto and Save writes it back into one, with child numbers and
 * addresses converted by their own model classes. The explicit ISlidingGeneraModel members expose
 * the minimum, maximum and read address as interfaces, which is how the address provider, checker
 * and location manager reach them. NewReadAddress and NewWriteAddress are set only while loading,
 * and Save does not write them.
 */
using System;
using Csla;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Components.Parts.SlidingPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SlidingPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Number;
using FenviDor.Hmi.Number;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts.SlidingPart.Genera
{
	/// <summary>
	/// The settable properties are the model's whole state; a child that Load leaves null stays
	/// null until a caller sets it.
	/// </summary>
	[Serializable]
	public class SlidingGeneraModel : ModelBaseModel, ISlidingGeneraModel
	{
		/// <summary>
		/// 滑动类型
		/// </summary>
		public SlidingType Type { get; set; }

		/// <summary>
		/// 滑动方向
		/// </summary>
		public SlidingSlidingDirection SlidingDirection { get; set; }

		/// <summary>
		/// 梭动方向
		/// </summary>
		public SlidingShuttleDirection ShuttleDirection { get; set; }

		/// <summary>
		/// 最小值
		/// </summary>
		public NumberModel Minimun { get; set; }

		/// <summary>
		/// 最大值
		/// </summary>
		public NumberModel Maximun { get; set; }

		/// <summary>
		/// 起始角度
		/// </summary>
		public double StartAngle { get; set; }

		/// <summary>
		/// 是否使用焦点顺序
		/// </summary>
		public bool IsUseFocusOrder { get; set; }

		/// <summary>
		/// 焦点顺序
		/// </summary>
		public int Order { get; set; }

		/// <summary>
		/// 终止角度
		/// </summary>
		public double EndAngle { get; set; }

		/// <summary>
		/// 设定刻度比例
		/// </summary>
		public double Scale { get; set; }

		/// <summary>
		/// 是否使用拨动步长
		/// </summary>
		public bool UseStep { get; set; }

		/// <summary>
		/// 拨动步长
		/// </summary>
		public double Step { get; set; }

		/// <summary>
		/// 是否实时修改
		/// </summary>
		public bool ChangeInRealTime { get; set; }

		/// <summary>
		/// 使用两个地址
		/// </summary>
		public bool UseDiffBetweenTwo { get; set; }
                

		/// <summary>
		/// 读地址
		/// </summary>
		public AddressModel ReadAddress { get; set; }

		/// <summary>
		/// Set only in LoadCore, from the read-address DTO after ToNewAddress; it stays null when
		/// the DTO has no read address.
		/// </summary>
		public AddressData NewReadAddress { get; private set; }

		/// <summary>
		/// 写地址
		/// </summary>
		public AddressModel WriteAddress { get; set; }

		/// <summary>
		/// Built the same way as NewReadAddress, but from the write-address DTO; Save does not
		/// touch it.
		/// </summary>
		public AddressData NewWriteAddress { get; private set; }

		/// <summary>
		/// 最小值
		/// </summary>
		INumberModel ISlidingGeneraModel.Minimun
		{
			get { return Minimun; }
		}

		/// <summary>
		/// 最大值
		/// </summary>
		INumberModel ISlidingGeneraModel.Maximun
		{
			get { return Maximun; }
		}

		/// <summary>
		/// 读写地址
		/// </summary>
		IWritableAddress ISlidingGeneraModel.ReadAddress
		{
			// The AddressModel is returned as IWritableAddress, so callers of the interface get
			// the same object held by the public ReadAddress property.
			get { return ReadAddress; }
		}

		/// <summary>
		/// 加载滑动数值数据信息
		/// </summary>
		/// <param name="slidingGeneraInfoDto">滑动数值设置数据信息</param>
		/// <returns>滑动数值模型</returns>
		[NotNull]
		public static SlidingGeneraModel Load(SlidingGeneraInfoDto slidingGeneraInfoDto)
		{
			if (slidingGeneraInfoDto == null)
			{
				throw new ArgumentNullException("slidingGeneraInfoDto");
			}

			var result = new SlidingGeneraModel();
			result.LoadCore(slidingGeneraInfoDto);
			return result;
		}

		private void LoadCore(SlidingGeneraInfoDto slidingGeneraInfoDto)
		{
			// Enum fields are converted with FromDto, and the scalar fields below are copied as
			// they are.
			Type = slidingGeneraInfoDto.Type.FromDto();
			SlidingDirection = slidingGeneraInfoDto.SlidingDirection.FromDto();
			ShuttleDirection = slidingGeneraInfoDto.ShuttleDirection.FromDto();
			// A null child DTO leaves the matching model property at its default null instead of
			// failing, so partial data still loads.
			if (slidingGeneraInfoDto.Minimun != null)
			{
				Minimun = NumberModel.Load(slidingGeneraInfoDto.Minimun);
			}
			if (slidingGeneraInfoDto.Maximun != null)
			{
				Maximun = NumberModel.Load(slidingGeneraInfoDto.Maximun);
			}
			StartAngle = slidingGeneraInfoDto.StartAngle;
			IsUseFocusOrder = slidingGeneraInfoDto.IsUseFocusOrder;
			Order = slidingGeneraInfoDto.Order;
			EndAngle = slidingGeneraInfoDto.EndAngle;
			Scale = slidingGeneraInfoDto.Scale;
			UseStep = slidingGeneraInfoDto.UseStep;
			Step = slidingGeneraInfoDto.Step;
			ChangeInRealTime = slidingGeneraInfoDto.ChangeInRealTime;
			UseDiffBetweenTwo = slidingGeneraInfoDto.UseDiffBetweenTwo;
			if (slidingGeneraInfoDto.ReadAddress != null)
			{
				ReadAddress = AddressModel.Load(slidingGeneraInfoDto.ReadAddress);
                // Both an AddressModel and an AddressData are built from the same DTO, the second
                // from its ToNewAddress form.
                NewReadAddress = new AddressData(slidingGeneraInfoDto.ReadAddress.ToNewAddress());
			}
			if (slidingGeneraInfoDto.WriteAddress != null)
			{
				WriteAddress = AddressModel.Load(slidingGeneraInfoDto.WriteAddress);
                NewWriteAddress = new AddressData(slidingGeneraInfoDto.WriteAddress.ToNewAddress());
			}
		}

		/// <summary>
		/// 保存滑动数值数据信息
		/// </summary>
		/// <param name="slidingGeneraInfoDto">滑动数值设置数据信息</param>
		public void Save(SlidingGeneraInfoDto slidingGeneraInfoDto)
		{
			if (slidingGeneraInfoDto == null)
			{
				throw new ArgumentNullException("slidingGeneraInfoDto");
			}
			slidingGeneraInfoDto.Type = Type.ToDto();
			slidingGeneraInfoDto.SlidingDirection = SlidingDirection.ToDto();
			slidingGeneraInfoDto.ShuttleDirection = ShuttleDirection.ToDto();
			// A null child model leaves the DTO's child untouched; otherwise a missing DTO child
			// is created first, and an existing one is updated in place.
			if (Minimun != null)
			{
				if (slidingGeneraInfoDto.Minimun == null)
				{
					slidingGeneraInfoDto.Minimun = new NumberInfoDto();
				}
				Minimun.Save(slidingGeneraInfoDto.Minimun);
			}
			if (Maximun != null)
			{
				if (slidingGeneraInfoDto.Maximun == null)
				{
					slidingGeneraInfoDto.Maximun = new NumberInfoDto();
				}
				Maximun.Save(slidingGeneraInfoDto.Maximun);
			}
			slidingGeneraInfoDto.StartAngle = StartAngle;
			slidingGeneraInfoDto.IsUseFocusOrder = IsUseFocusOrder;
			slidingGeneraInfoDto.Order = Order;
			slidingGeneraInfoDto.EndAngle = EndAngle;
			slidingGeneraInfoDto.Scale = Scale;
			slidingGeneraInfoDto.UseStep = UseStep;
			slidingGeneraInfoDto.Step = Step;
			slidingGeneraInfoDto.ChangeInRealTime = ChangeInRealTime;
			slidingGeneraInfoDto.UseDiffBetweenTwo = UseDiffBetweenTwo;
			if (ReadAddress != null)
			{
				if (slidingGeneraInfoDto.ReadAddress == null)
				{
					slidingGeneraInfoDto.ReadAddress = new AddressInfoDto();
				}
				ReadAddress.Save(slidingGeneraInfoDto.ReadAddress);
			}
			// The write address is saved whether or not UseDiffBetweenTwo is set.
			if (WriteAddress != null)
			{
				if (slidingGeneraInfoDto.WriteAddress == null)
				{
					slidingGeneraInfoDto.WriteAddress = new AddressInfoDto();
				}
				WriteAddress.Save(slidingGeneraInfoDto.WriteAddress);
			}
		}
	}
}

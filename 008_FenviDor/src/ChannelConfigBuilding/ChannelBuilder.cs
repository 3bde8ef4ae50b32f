/*
 * Turns a data-sample channel item into a ChannelConfig whose Flags word packs fixed bits, a
 * data-type code and a size field. It also fills in resolved comment text and address context.
 * BuildChannel sets the fixed bits and calls ApplyFlags for the type code. It then adds the size
 * and takes services from the build context to fill both items.
 */
namespace ChannelConfigBuilding
{
	using System;
	using System.Linq;
	using Microsoft.Threading.Tasks;
	using System.Runtime.CompilerServices;
	using System.Windows;
	
	internal static class ChannelBuilder
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ItemPairRecords.ChannelConfig BuildChannel(this object channelItem, object buildContext)
		{
			if (buildContext == null)
			{
				throw new System.ArgumentNullException(@"buildContext");
			}
			
			var item = (FenviDor.Hmi.Models.Configurations.DataSample.DataSampleChannelNonSerialItemModel)channelItem;
			var config = new ItemPairRecords.ChannelConfig();
			// 2u is bit 1 of Flags.
			config.Flags |= 2u;
			Torvoto.BitHelper.SetBitOn(ref config.Flags, 8);
			// The type code is applied before any address or service work, so an unsupported
			// ChannelType throws before those lookups run.
			ApplyFlags(item, config);
			
			var address = (FenviDor.Hmi.Models.Address.AddressModel)item.Address;
			// Multiplication binds tighter than <<, so Word addresses store WordCount * 2 from bit
			// 16 up: WordCount 3 gives 6 << 16 = 393216. Every other address type stores 1 there
			// (65536).
			config.Flags |= (uint)(address.AddressType == FenviDor.Hmi.Address.AddressType.Word ? item.WordCount * 2 << 16 : 65536);
			
			var services = (ServiceHost.AppServices)((BuildContexts.ServiceContainer)buildContext).Services;
			config.PrimaryItem = ((StringResolver)services.ProjectService).GetTStr((LanguageTextCollection)KeyBuilder.Build(item.Comment, services.ExportService));
			config.SecondaryItem = ColorFactories.BindingFactory.CreateContextInfo(item.NewAddress, services.ChannelService, services.DeviceService, services.AddressLabelService, services.LicenseService);
			return config;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void ApplyFlags(FenviDor.Hmi.Models.Configurations.DataSample.DataSampleChannelNonSerialItemModel item, ItemPairRecords.ChannelConfig config)
		{
			// Each supported type ORs a code shifted left by 12 into bits 12–14: 2 for unsigned,
			// bit and hex, 1 for signed, 3 float, 4 double, 5 BCD, 6 string (for example 5 << 12 =
			// 20480).
			switch (item.ChannelType)
			{
				case FenviDor.Hmi.DataType.UInt16:
				case FenviDor.Hmi.DataType.UInt32:
				case FenviDor.Hmi.DataType.Bit:
				case FenviDor.Hmi.DataType.Hex:
				{
					config.Flags = config.Flags | 8192u;
					return;
				}
				case FenviDor.Hmi.DataType.Int16:
				case FenviDor.Hmi.DataType.Int32:
				{
					config.Flags = config.Flags | 4096u;
					return;
				}
				case FenviDor.Hmi.DataType.Bcd16:
				case FenviDor.Hmi.DataType.Bcd32:
				{
					config.Flags = config.Flags | 20480u;
					return;
				}
				case FenviDor.Hmi.DataType.Float:
				{
					config.Flags = config.Flags | 12288u;
					return;
				}
				case FenviDor.Hmi.DataType.Double:
				{
					config.Flags = config.Flags | 16384u;
					return;
				}
				case FenviDor.Hmi.DataType.String:
				{
					config.Flags = config.Flags | 24576u;
					return;
				}
				// Any other type stops the build with an InvalidOperationException that carries
				// the type name.
				default:
				{
					throw new System.InvalidOperationException(String.Concat("未知的数据类型：", item.ChannelType.ToString()));
				}
			}
		}
	}
}

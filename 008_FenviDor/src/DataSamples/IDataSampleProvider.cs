/*
 * Extends the read-only data sample service with listings of all samples and of used samples, a
 * build id lookup by sample guid, and a freeze call.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Models.Configurations.DataSample;

namespace DataSamples
{
	internal interface IDataSampleProvider : IReadonlyDataSampleService
	{
		[NotNull]
		IEnumerable<DataSampleModel> GetUsedDataSamples();

		uint GetBuildId(Guid dataSampleGuid);

		void Freeze();

		[NotNull]
		IEnumerable<DataSampleModel> GetDataSamples();
	}
}

/*
 * Extends the read-only data-sample service for builds: it lists all samples and the used ones,
 * maps a sample Guid to a uint build id, and has a freeze step.
 */
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Models.Configurations.DataSample;

namespace Torvoto.DataSamples
{
	internal interface IDataSampleBuildService: IReadonlyDataSampleService
	{
		[NotNull]
		IEnumerable<DataSampleModel> GetUsedDataSamples();
		uint GetBuildId(System.Guid dsId);
		void Freeze();
		[NotNull]
		IEnumerable<DataSampleModel> GetDataSamples();
	}
}

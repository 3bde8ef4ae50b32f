/*
 * Defines a service that replaces one device's station number in a project, given either an
 * address reference or a fixed integer.
 */
using Torvoto.Annotations;

using FenviDor.Hmi.Address;
using FenviDor.Hmi.Project;

using System;



namespace FenviDor.HMI.HMISetting.StationNoSyncing
{
    public interface IStationNoReplaceService
    {
        void Replace(
            [NotNull]IHmiProject project,
            Guid deviceId,
            [NotNull]IAddress newStationNoReference);

        void Replace(
            [NotNull]IHmiProject project,
            Guid deviceId,
            int newStationNo);

    }
}

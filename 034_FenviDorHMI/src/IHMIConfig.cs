/*
 * Read-only description of an HMI configuration entry: its identity, name, icon key and size, and
 * the model and view-model types it uses.
 */
namespace FenviDor.HMI
{
    using System;

    public interface IHMIConfig
    {
        Guid Id { get; }

        string Name { get; }

        double IconWidth { get; }

        double IconHeight { get; }

        string IconKey { get; }


        Type ViewModelType { get; }


        Type ModelType { get; }

    }
}

/*
 * Maps component keys to default graph ids, with Save to store them.
 */
using System;

namespace FenviDor.Components.Parts
{
    public interface IDefaultGraphSettings
    {
        Guid GetDefaultGraphId(string componentKey);

        void SetAsDefaultGraph(string componentKey, Guid id);

        void Save();
    }
}

/*
 * Adds nothing to ModelListBase beyond the Serializable attribute and its type constraints.
 */
using System;
using Csla.Core;

namespace FenviDor.Model
{
    [Serializable]
    public abstract class XmlModelList<T, C> : ModelListBase<T, C>
        where T : XmlModelList<T, C>
        where C : IEditableBusinessObject
    {
    }
}

/*
 * Graph settings of a switch: a Guid Id and a UseGraph flag.
 */
using System;

namespace FenviDor.Hmi.Components.Parts.SwitchPart.GraphProperty
{
    public interface IGraphPropertyModel
    {
        Guid Id { get; }

        bool UseGraph { get; }
    }
}

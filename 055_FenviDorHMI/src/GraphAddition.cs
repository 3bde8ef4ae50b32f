/*
 * Serializable holder for a single integer status id.
 */
using System;

namespace FenviDor.HMI
{
    [Serializable]
    public class GraphAddition
    {
        public int StatusId { get; set; }
    }
}

/*
 * Declares one event that signals a forced refresh is requested.
 */
using System;

namespace FenviDor.AddressBrowser
{
    /// <summary>
    /// AddressView调用强制刷新的引用接口
    /// </summary>
    public interface IForceRefresh
    {
        event EventHandler ForceRefresh;
    }
}

/*
 * Plain data holder with one integer and three string auto-properties, no validation or behavior.
 */
using System;

namespace FenviDor.HMI.Controls
{
    public class OPCUAServerInfo
    {     
    #region Properties

        public Int32 Id {get;set;}
    /// <summary>
    /// The string properties stay null until assigned, so readers must handle null.
    /// </summary>
    public System.String ServerId {get;set;}
    public System.String NetServiceName {get;set;}
    public System.String StandardName {get;set;}
	#endregion
        
	}
}

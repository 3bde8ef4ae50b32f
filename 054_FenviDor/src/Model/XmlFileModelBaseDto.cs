/*
 * Defines an empty abstract type that fixes only a contract name and namespace.
 */
using System;
using System.Runtime.Serialization;

namespace FenviDor.Model
{
    [Serializable]
    [DataContract(Name = "XmlFileModelBase", Namespace = DataContractConstants.Namespace)]
    public abstract class XmlFileModelBaseDto
    {

    }
}

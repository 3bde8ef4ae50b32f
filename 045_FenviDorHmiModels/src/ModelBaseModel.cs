namespace FenviDor.Hmi.Models
{
    using System;

    /// <summary>
    /// 所有Csla.Serialization.Mobile对象Model的基类。
    /// 设计限制：必须是Serializeable；Properties必须均为可序列化，且必须含有公共的Get/Set。
    /// </summary>
    [Serializable]
    public abstract class ModelBaseModel
    {
    } // class ModelBaseModel
} // namespace FenviDor.Hmi.Models

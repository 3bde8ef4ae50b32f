/*
 * Holds a serializable list of GraphicsCloneData items, created through the CSLA data portal
 * rather than the constructor.
 */
using Csla;
using FenviDor.Model;
using System;
using System.Runtime.CompilerServices;

namespace FenviDor.GraphicsDesigner
{
    [Serializable]
    public class VectorGraphicsCloneDataCollection : ModelListBase<VectorGraphicsCloneDataCollection, GraphicsCloneData>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static VectorGraphicsCloneDataCollection Create() {
            return DataPortal.Create < VectorGraphicsCloneDataCollection>();
        }
    }
}

/*
 * Generic CSLA base for vector components that adds an IsGraphLibraryComponent flag to
 * ComponentBase. CreateAsChildForGraphLib creates a child with the flag set, and fetch and save
 * copy the flag to and from the DTO before handing the rest to the base class.
 */
using System;
using Csla;
using FenviDor.GraphicsDesign;
using FenviDor.Components.Graphicses;


namespace FenviDor.Components
{
    /// <summary>
    /// 动画向量图元模型
    /// </summary>
    [Serializable]
    public abstract class VectorComponentBase<T>:ComponentBase<T>,IVectorComponent
        where T:VectorComponentBase<T>
        {
        public static readonly PropertyInfo<bool> IsGraphLibraryComponentProperty = RegisterProperty<bool>(c => c.IsGraphLibraryComponent);
        public bool IsGraphLibraryComponent
        {
            get { return GetProperty(IsGraphLibraryComponentProperty); }
            // LoadProperty stores the value without running rules or authorization. Only
            // subclasses and the data methods here can change the flag.
            protected set { LoadProperty(IsGraphLibraryComponentProperty, value); }
        }

        public static T CreateAsChildForGraphLib(int componentId)
        {
            // Passing the componentId and true makes DataPortal call the Child_Create(int, bool)
            // overload, so the object is marked as a graph library component.
            return DataPortal.CreateChild<T>(componentId,true);
        }

        protected void Child_Create(int componentId,bool isGraphLibComponent)
        {
            using (BypassPropertyChecks)
            {
                IsGraphLibraryComponent = isGraphLibComponent;
            }

            // The flag is set first, then the usual creation runs with the same componentId.
            Child_Create(componentId);
        }


        [System.Reflection.Obfuscation]
        protected void Child_Fetch(VectorComponentBaseDto vectorComponentBaseDto)
        {
            if (vectorComponentBaseDto == null) { throw new ArgumentNullException("vectorComponentBaseDto"); }

            using (BypassPropertyChecks)
            {
                // Read before the base class loads the remaining DTO fields.
                IsGraphLibraryComponent = vectorComponentBaseDto.IsGraphLibraryComponent;
            }

            base.Child_Fetch(vectorComponentBaseDto);
        }

        public void Save(VectorComponentBaseDto vectorComponentBaseDto)
        {
            if (vectorComponentBaseDto == null) { throw new ArgumentNullException("vectorComponentBaseDto"); }

            // The flag is written into the DTO before the base class saves the rest of the
            // component's values.
            vectorComponentBaseDto.IsGraphLibraryComponent = IsGraphLibraryComponent;
            base.Save(vectorComponentBaseDto);
        }
        
    }
}

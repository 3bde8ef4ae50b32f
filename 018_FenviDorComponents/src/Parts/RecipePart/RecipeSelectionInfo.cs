/*
 * Holds one recipe selection as a CSLA child object: a union key, a recipe id, a data id, an
 * address, a data type and a path. CreateAsChild fills these six fields with empty GUIDs, empty
 * strings and DataType.Int. FetchAsChild copies them one by one from a RecipeSelectionInfoDto, and
 * Save writes the same six fields into a dto supplied by the caller, converting the data type
 * through FromDto and ToDto.
 */
using System;
using System.Reflection;
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Model;

namespace FenviDor.Components.Parts.RecipePart
{
    /// <summary>
    /// All six properties are public to read and write, and each is registered with CSLA so that
    /// reads and writes go through GetProperty and SetProperty.
    /// </summary>
    public class RecipeSelectionInfo : XmlModelBase<RecipeSelectionInfo>
    {
        public static readonly PropertyInfo<string> UnionKeyProperty =
            RegisterProperty<string>(c => c.UnionKey);
        
        public string UnionKey
        {
            get
            {
                return GetProperty(UnionKeyProperty);
            }
            set 
            {
                SetProperty(UnionKeyProperty, value);
            }
        }

        public static readonly PropertyInfo<Guid> RecipeIdProperty =
            RegisterProperty<Guid>(c => c.RecipeId);

        public Guid RecipeId
        {
            get
            {
                return GetProperty(RecipeIdProperty);
            }
            set
            {
                SetProperty(RecipeIdProperty, value);
            }
        }

        public static readonly PropertyInfo<Guid> RecipeIdDataIdProperty =
            RegisterProperty<Guid>(c => c.RecipeIdDataId);

        /// <summary>
        /// 通过RecipeIdDataIdProperty获取标签。
        /// </summary>
        public Guid RecipeIdDataId
        {
            get
            {
                return GetProperty(RecipeIdDataIdProperty);
            }
            set
            {
                SetProperty(RecipeIdDataIdProperty, value);
            }
        }

        public static readonly PropertyInfo<string> RecipeAddressProperty =
            RegisterProperty<string>(c => c.RecipeAddress);

        public string RecipeAddress
        {
            get
            {
                return GetProperty(RecipeAddressProperty);
            }
            set
            {
                SetProperty(RecipeAddressProperty, value);
            }
        }

        public static readonly PropertyInfo<DataType> DataTypeProperty =
            RegisterProperty<DataType>(c => c.DataType);

        public DataType DataType
        {
            get
            {
                return GetProperty(DataTypeProperty);
            }
            set
            {
                SetProperty(DataTypeProperty, value);
            }
        }

        public static readonly PropertyInfo<string> RecipePathProperty =
            RegisterProperty<string>(c => c.RecipePath);

        public string RecipePath
        {
            get
            {
                return GetProperty(RecipePathProperty);
            }
            set
            {
                SetProperty(RecipePathProperty, value);
            }
        }

        #region Factory

        public static RecipeSelectionInfo CreateAsChild()
        {
            return DataPortal.CreateChild<RecipeSelectionInfo>();
        }

        /// <summary>
        /// Every field gets an explicit default inside BypassPropertyChecks, so the strings start
        /// as empty rather than null and both ids start as Guid.Empty.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                RecipeId = Guid.Empty;
                RecipeIdDataId = Guid.Empty;
                UnionKey = "";
                RecipeAddress = "";
                // A new selection assumes an integer data type until a fetch or a caller sets
                // another.
                DataType = DataType.Int;
                RecipePath = "";
            }
            base.Child_Create();
        }

        /// <summary>
        /// Goes through the CSLA data portal, which calls the private Child_Fetch with this dto.
        /// </summary>
        public static RecipeSelectionInfo FetchAsChild(RecipeSelectionInfoDto singleSelectorNormalInfoDto)
        {
            return DataPortal.FetchChild<RecipeSelectionInfo>(singleSelectorNormalInfoDto);
        }

        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(RecipeSelectionInfoDto recipeSelectionInfoDto)
        {
            // A null dto throws at once, before any field is assigned.
            if (recipeSelectionInfoDto == null) throw new ArgumentNullException("recipeSelectionInfoDto");

            using (BypassPropertyChecks)
            {
                RecipeId = recipeSelectionInfoDto.RecipeId;
                RecipeIdDataId = recipeSelectionInfoDto.RecipeIdDataId;
                UnionKey = recipeSelectionInfoDto.UnionKey;
                RecipeAddress = recipeSelectionInfoDto.RecipeAddress;
                // The dto carries its own data type form, and FromDto turns it into the model's
                // DataType.
                DataType = recipeSelectionInfoDto.DataType.FromDto();
                RecipePath = recipeSelectionInfoDto.RecipePath;
            }
        }

        /// <summary>
        /// Copies the six fields into the caller's dto and returns nothing; a null dto throws
        /// before any field is written, and ToDto converts the data type back to the dto's form.
        /// </summary>
        public void Save(RecipeSelectionInfoDto recipeSelectionInfoDto)
        {
            if (recipeSelectionInfoDto == null) throw new ArgumentNullException("recipeSelectionInfoDto");

            recipeSelectionInfoDto.RecipeId = RecipeId;
            recipeSelectionInfoDto.RecipeIdDataId = RecipeIdDataId;
            recipeSelectionInfoDto.UnionKey = UnionKey;
            recipeSelectionInfoDto.RecipeAddress = RecipeAddress;
            recipeSelectionInfoDto.DataType = DataType.ToDto();
            recipeSelectionInfoDto.RecipePath = RecipePath;
        }
        #endregion
    }
}

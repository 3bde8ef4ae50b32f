/*
 * Holds the database operation switch and its GUI import and export settings as a CSLA business
 * object, converted to and from DbOperationDto. GuiImport and GuiExport are child properties. They
 * are created together only when the DTO enables the operation, which is why both are marked
 * CanBeNull. SaveTo writes them only while UseDbOpeartion is true. The explicit IDbOperation
 * members expose the same children, which is how DbOperationLocationManager reaches them.
 */
using System;

using Csla;

using Torvoto.Annotations;
using FenviDor.Components.Parts.DbOperation;
using FenviDor.Hmi.Components.Parts.DbOperation;
using FenviDor.Hmi.Components.Parts.Recipe.Query;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Components.Common.GuiExport;
using FenviDor.Hmi.Models.Components.Common.GuiImport;

namespace FenviDor.Hmi.Models.Components.Parts.DbOperation
{
    /// <summary>
    ///     DbOperationData
    /// </summary>
    [Serializable]
    public class DbOperationData : ReversableBusinessBase<DbOperationData>, IDbOperation
    {
        #region Dependency properties

        /// <summary>
        ///     UseDbOpeartion
        /// </summary>
        public static readonly PropertyInfo<bool> UseDbOpeartionProperty =
            RegisterProperty<bool>(c => c.UseDbOpeartion);

        /// <summary>
        ///     GuiImport
        /// </summary>
        public static readonly PropertyInfo<GuiImportData> GuiImportProperty =
            RegisterProperty<GuiImportData>(c => c.GuiImport, RelationshipTypes.Child);

        /// <summary>
        ///     GuiExport
        /// </summary>
        public static readonly PropertyInfo<GuiExportData> GuiExportProperty =
            RegisterProperty<GuiExportData>(c => c.GuiExport, RelationshipTypes.Child);

        /// <summary>
        ///     UseDbOpeartion
        /// </summary>
        public bool UseDbOpeartion
        {
            // This flag gates the children and SaveTo's output; setting it to true does not create
            // GuiImport or GuiExport.
            get { return GetProperty(UseDbOpeartionProperty); }
            set { SetProperty(UseDbOpeartionProperty, value); }
        }

        /// <summary>
        ///     GuiImport
        /// </summary>
        [CanBeNull]
        public GuiImportData GuiImport
        {
            // Null after loading a DTO whose UseDbOpeartion is false.
            get { return GetProperty(GuiImportProperty); }
            set { SetProperty(GuiImportProperty, value); }
        }

        /// <summary>
        ///     GuiExport
        /// </summary>
        [CanBeNull]
        public GuiExportData GuiExport
        {
            // Set and left unset in exactly the same cases as GuiImport.
            get { return GetProperty(GuiExportProperty); }
            set { SetProperty(GuiExportProperty, value); }
        }

        #endregion

        #region Explicit implementations

        /// <summary>
        /// The explicit interface members return the concrete children typed as their interfaces,
        /// nulls included.
        /// </summary>
        IGuiImport IDbOperation.GuiImport
        {
            get { return GuiImport; }
        }

        IGuiExport IDbOperation.GuiExport
        {
            get { return GuiExport; }
        }

        #endregion

        #region Constructor

        /// <summary>
        ///     initialize instance
        /// </summary>
        public DbOperationData(DbOperationDto dto)
        {
            // A null DTO throws before any property is assigned.
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }
            // Property checks are bypassed during load, so the assignments skip CSLA rules and
            // authorization.
            using (this.BypassPropertyChecks)
            {
                this.UseDbOpeartion = dto.UseDbOpeartion;
                // This tests the DTO's flag directly, where FileManagerData reads its own property
                // back; both children are built only in this branch.
                if (dto.UseDbOpeartion)
                {
                    this.GuiImport = new GuiImportData(dto.GuiImport);
                    this.GuiExport = new GuiExportData(dto.GuiExport);
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Saves the DbOperation.
        /// </summary>
        public DbOperationDto SaveTo()
        {
            // The flag is set through the object initializer, and the children are added only when
            // it is true, so a disabled operation writes no import or export data.
            var dto = new DbOperationDto { UseDbOpeartion = UseDbOpeartion };
            if (UseDbOpeartion)
            {
                // Both children must exist whenever UseDbOpeartion is true, as they do after
                // loading an enabled DTO.
                dto.GuiImport = GuiImport.SaveTo();
                dto.GuiExport = GuiExport.SaveTo();
            }
            return dto;
        }

        #endregion
    }
}

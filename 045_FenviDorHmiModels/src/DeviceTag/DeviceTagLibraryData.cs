/*
 * Holds the whole device tag library as a list of categories and moves it between memory and a
 * file. LoadFromFile reads a DeviceTagLibraryDto with DataContractSerializerHelper when the file
 * exists, and otherwise returns an empty library. Save serializes the SaveTo result to the given
 * file. RelativeFileName holds a relative path that uses backslash separators.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Csla;
using Torvoto.Annotations;
using FenviDor.DeviceTag;
using FenviDor.Hmi.Models.Common;
using FenviDor.Utility;

namespace FenviDor.Hmi.Models.DeviceTag
{
    [Serializable]
    public class DeviceTagLibraryData : ReversableBusinessBase<DeviceTagLibraryData>
    {
        public const string RelativeFileName = "HMI\\System\\DeviceTagLibrary.cfg";

        public static readonly PropertyInfo<DeviceTagLibraryCategoryDataList> CategorysProperty =
            RegisterProperty<DeviceTagLibraryCategoryDataList>(c => c.Categorys, RelationshipTypes.Child);

        public DeviceTagLibraryData()
        {
            using (BypassPropertyChecks)
            {
                Categorys = new DeviceTagLibraryCategoryDataList(new List<DeviceTagLibraryCategoryDto>());
            }
        }

        /// <summary>
        /// This returns a new object rather than filling this one, so the caller must use the
        /// result. A missing file gives an empty library instead of an error.
        /// </summary>
        public DeviceTagLibraryData LoadFromFile(string fileName)
        {
            return File.Exists(fileName)
                       ? new DeviceTagLibraryData(DataContractSerializerHelper.LoadDto<DeviceTagLibraryDto>(fileName))
                       : new DeviceTagLibraryData();
        }

        /// <summary>
        /// SaveTo walks the categories, tags and items, so the file reflects the current state of
        /// the whole tree.
        /// </summary>
        public void Save(string fileName)
        {
            DataContractSerializerHelper.SaveDto(SaveTo(), fileName);
        }

        public DeviceTagLibraryData([NotNull] DeviceTagLibraryDto dto)
        {
            if (dto == null) throw new ArgumentNullException("dto");

            using (BypassPropertyChecks)
            {
                Categorys = new DeviceTagLibraryCategoryDataList(dto.Categorys);
            }
        }

        [NotNull]
        public DeviceTagLibraryCategoryDataList Categorys
        {
            get { return GetProperty(CategorysProperty); }
            private set { SetProperty(CategorysProperty, value); }
        }

        [NotNull]
        public DeviceTagLibraryDto SaveTo()
        {
            return new DeviceTagLibraryDto
                       {
                           Categorys = Categorys.SaveTo()
                       };
        }
    }
}

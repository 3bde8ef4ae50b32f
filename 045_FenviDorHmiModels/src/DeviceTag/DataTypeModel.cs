/*
 * CSLA business objects for data types: lists of categories and of data types, a data type with a
 * child list of members, and a member with name, description and type text. Each type is built
 * from its DTO form and turned back into new DTOs by SaveTo, which for a data type recurses into
 * its members. List constructors add their starting items inside a SuppressReverse scope. Item
 * constructors set properties inside BypassPropertyChecks, which in CSLA skips rule and
 * authorization checks while loading.
 */
using Csla;
using Torvoto.Annotations;
using FenviDor.DeviceTag;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.Models.Common;
using System;
using System.Collections.Generic;

using System.Linq;

namespace FenviDor.Hmi.Models.DeviceTag
{
    //变量类型分类列表
    [Serializable]
    public class DataTypeCategoryDataList : ReversableBusinessListBase<DataTypeCategoryDataList, DataTypeCategoryData>
    {
        /// <summary>
        /// The parameterless form starts the list with one default item. The DTO form adds exactly
        /// one item per DTO, so an empty sequence gives an empty list.
        /// </summary>
        public DataTypeCategoryDataList()
        {
            using (SuppressReverse)
            {
                base.Add(new DataTypeCategoryData());
            }
        }

        public DataTypeCategoryDataList([NotNull]IEnumerable<DataTypeCategoryDataDto> categorys)
        {
            if (categorys == null)
            {
                throw new ArgumentNullException("categorys");
            }
            using (SuppressReverse)
            {
                foreach (var item in categorys)
                {
                    base.Add(new DataTypeCategoryData(item));
                }
            }
        }

        [NotNull]
        public List<DataTypeCategoryDataDto> SaveTo()
        {
            // Projects each item through its own SaveTo into a new list, keeping list order.
            return Items.Select(item => item.SaveTo()).ToList();
        }
    }

    //变量类型列表
    [Serializable]
    public class DataTypeDataList : ReversableBusinessListBase<DataTypeDataList, DataTypeData>
    {
        /// <summary>
        /// Follows the same seeding rule as the category list: one default DataTypeData when called
        /// without arguments, otherwise one item per DTO.
        /// </summary>
        public DataTypeDataList()
        {
            using (SuppressReverse)
            {
                base.Add(new DataTypeData());
            }
        }

        public DataTypeDataList([NotNull]IEnumerable<DataTypeDataDto> tags)
        {
            if (tags == null)
            {
                throw new ArgumentNullException("tags");
            }
            using (SuppressReverse)
            {
                foreach (var item in tags)
                {
                    base.Add(new DataTypeData(item));
                }
            }
        }

        [NotNull]
        public List<DataTypeDataDto> SaveTo()
        {
            return Items.Select(item => item.SaveTo()).ToList();
        }
    }

    //变量类型成员
    [Serializable]
    public class DataTypeMemberData : ReversableBusinessBase<DataTypeMemberData>
    {
        /// <summary>
        /// Each property is backed by a registered CSLA PropertyInfo. Reads and writes go through
        /// GetProperty and SetProperty, so they take part in the object's rules and change
        /// tracking.
        /// </summary>
        public static readonly PropertyInfo<string> NameProperty = RegisterProperty<string>(c => c.Name);

        public string Name
        {
            get { return GetProperty(NameProperty); }
            set { SetProperty(NameProperty, value); }
        }

        public static readonly PropertyInfo<string> DescriptionProperty = RegisterProperty<string>(c => c.Description);

        public string Description
        {
            get { return GetProperty(DescriptionProperty); }
            set { SetProperty(DescriptionProperty, value); }
        }

        public static readonly PropertyInfo<string> DataTypeProperty = RegisterProperty<string>(c => c.DataType);

        public string DataType
        {
            get { return GetProperty(DataTypeProperty); }
            set { SetProperty(DataTypeProperty, value); }
        }

        /// <summary>
        /// The empty constructor leaves all three strings null.
        /// </summary>
        public DataTypeMemberData()
        {
        }

        public DataTypeMemberData([NotNull]DataTypeMemberDataDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }
            // Setting values through BypassPropertyChecks loads the DTO values without running
            // rules on each assignment.
            using (BypassPropertyChecks)
            {
                Name = dto.Name;
                Description = dto.Description;
                DataType = dto.DataType;
            }
        }

        [NotNull]
        public DataTypeMemberDataDto SaveTo()
        {
            return new DataTypeMemberDataDto
            {
                Name = this.Name,
                Description = this.Description,
                DataType = DataType
            };
        }
    }

    //变量类型
    [Serializable]
    public class DataTypeData : ReversableBusinessBase<DataTypeData>, IDataTypeData
    {
        public static readonly PropertyInfo<string> NameProperty = RegisterProperty<string>(c => c.Name);

        public string Name
        {
            get { return GetProperty(NameProperty); }
            set { SetProperty(NameProperty, value); }
        }

        public static readonly PropertyInfo<string> DescriptionProperty = RegisterProperty<string>(c => c.Description);

        public string Description
        {
            get { return GetProperty(DescriptionProperty); }
            set { SetProperty(DescriptionProperty, value); }
        }

        /// <summary>
        /// Registered as a child relationship, so CSLA treats the member list as part of this
        /// object's state, for example in dirty and valid checks.
        /// </summary>
        public static readonly PropertyInfo<DataTypeMemberListData> MembersProperty = RegisterProperty<DataTypeMemberListData>(c => c.Members, RelationshipTypes.Child);

        public DataTypeMemberListData Members
        {
            get { return GetProperty(MembersProperty); }
            set { SetProperty(MembersProperty, value); }
        }

        /// <summary>
        /// Built from an empty DTO list, so a new data type has zero members. The list's own
        /// parameterless constructor would have added one blank member instead.
        /// </summary>
        public DataTypeData()
        {
            Members = new DataTypeMemberListData(new List<DataTypeMemberDataDto>());
        }

        public DataTypeData([NotNull]DataTypeDataDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }
            using (BypassPropertyChecks)
            {
                Name = dto.Name;
                Description = dto.Description;
                // A null dto.Members makes the member list constructor throw
                // ArgumentNullException.
                Members = new DataTypeMemberListData(dto.Members);
            }
        }

        [NotNull]
        public DataTypeDataDto SaveTo()
        {
            // The member DTOs are rebuilt from the current member list on each call.
            return new DataTypeDataDto
            {
                Name = this.Name,
                Description = this.Description,
                Members = Members.SaveTo()
            };
        }
    }

    [Serializable]
    public class DataTypeMemberListData : ReversableBusinessListBase<DataTypeMemberListData, DataTypeMemberData>
    {
        /// <summary>
        /// Seeds one blank member when built without DTOs, unlike DataTypeData's parameterless
        /// constructor, which passes an empty list.
        /// </summary>
        public DataTypeMemberListData()
        {
            using (SuppressReverse)
            {
                base.Add(new DataTypeMemberData());
            }
        }

        public DataTypeMemberListData([NotNull]IEnumerable<DataTypeMemberDataDto> members)
        {
            if (members == null)
            {
                throw new ArgumentNullException("members");
            }
            using (SuppressReverse)
            {
                foreach (var item in members)
                {
                    base.Add(new DataTypeMemberData(item));
                }
            }
        }

        [NotNull]
        public List<DataTypeMemberDataDto> SaveTo()
        {
            return Items.Select(item => item.SaveTo()).ToList();
        }
    }
}

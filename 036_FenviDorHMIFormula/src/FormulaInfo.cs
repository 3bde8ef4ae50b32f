/*
 * Represents one recipe kept in its own .cfg file under the project's HMI\System\Recipe folder,
 * made of an Id, an index, general info in FormulaNormalInfo and variable settings in
 * FormulaDataPropertyInfo. Loading reads a FormulaInfoDto from the file and passes its parts to
 * each child's FetchAsChild; saving builds a fresh DTO with SaveTo and writes it back, moving the
 * file when the recipe name and the file name differ. Child change events keep the data part's
 * FormulaName and the general part's FormulaLength in step with edits.
 */
using System;
using System.Reflection;
using System.Xml.Serialization;
using System.Linq.Expressions;
using Csla;
using Csla.Core;
using Torvoto.Core;
using FenviDor.Hmi.Formula;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using FenviDor.Utility;
using FenviDor.Hmi.FormulaLibrary;
using Torvoto.Annotations;
using System.IO;


namespace FenviDor.HMI.Formula
{
    /// <summary>
    /// 配方信息
    /// </summary>
    [Serializable]
    public class FormulaInfo : XmlFileModelBase<FormulaInfo>, IFormulaInfo, IFormulaModel
    {
        #region 属性: 标记

        /// <summary>
        /// 标记
        /// </summary>
        public static readonly PropertyInfo<Guid> IdProperty =
            RegisterProperty<Guid>(c => c.Id);

        /// <summary>
        /// 标记
        /// </summary>
        public Guid Id
        {
            get { return GetProperty(IdProperty); }
            // Set only on create and on load; LoadProperty stores the value without running rules
            // or marking the object dirty.
            private set { LoadProperty(IdProperty, value); }
        }

        #endregion

        #region 属性: 配方基本属性

        /// <summary>
        /// 包含配方的基本属性
        /// </summary>
        public static readonly PropertyInfo<FormulaNormalInfo> NormalInfoProperty =
            RegisterProperty<FormulaNormalInfo>(c => c.NormalInfo, RelationshipTypes.Child);

        IFormulaNormalInfo IFormulaInfo.Normal
        {
            get { return this.NormalInfo; }
        }

        /// <summary>
        /// 配方的基本属性
        /// </summary>
        [NotNull]
        public FormulaNormalInfo NormalInfo
        {
            get
            {
                return this.GetProperty(NormalInfoProperty);
            }
            private set
            {
                SetProperty(NormalInfoProperty, value);
            }
        }

        public IFormulaNormalModel Normal
        {
            get { return this.NormalInfo; }
        }

        #endregion

        #region 属性:配方  配方变量对象

        /// <summary>
        /// 包含配方的变量
        /// </summary>
        public static readonly PropertyInfo<FormulaDataPropertyInfo> FormulaDataInfoProperty =
            RegisterProperty<FormulaDataPropertyInfo>(c => c.FormulaDataInfo, RelationshipTypes.Child);

        /// <summary>
        /// 配方的变量属性
        /// </summary>
        public IFormulaDataPropertyModel DataProperty
        {
            get { return this.FormulaDataInfo; }
        }
        /// <summary>
        /// 配方的变量
        /// </summary>
        public FormulaDataPropertyInfo FormulaDataInfo
        {
            get { return this.GetProperty(FormulaDataInfoProperty); }
            set { SetProperty(FormulaDataInfoProperty, value); }
        }

        #endregion

        #region 记录集合中第n个对象

        /// <summary>
        /// 属性在集合中的位置
        /// </summary>
        public static readonly PropertyInfo<int> IndexProperty =
            RegisterProperty<int>(c => c.Index);

        /// <summary>
        /// 属性在集合中的位置
        /// </summary>
        public int Index
        {
            get { return GetProperty(IndexProperty); }
            // Given by the caller on create and read back from the DTO on load; nothing here
            // checks it against a collection.
            private set { LoadProperty(IndexProperty, value); }
        }

        #endregion

        #region 是否为配方

        /// <summary>
        /// 属性是否为配方
        /// </summary>
        public static readonly PropertyInfo<bool> IsRecipeProperty =
            RegisterProperty<bool>(c => c.IsRecipe);

        /// <summary>
        /// 属性是否为配方,在配方项目，标记为配方，否则为项目
        /// </summary>
        public bool IsRecipe
        {
            get { return GetProperty(IsRecipeProperty); }
            // The public setter uses LoadProperty, so assigning IsRecipe runs no rules and does
            // not mark the recipe dirty.
            set { LoadProperty(IsRecipeProperty, value); }
        }



        #endregion

        #region 构成

        /// <summary>
        /// 构造函数
        /// </summary>
        private FormulaInfo()
        { }
        #endregion

        #region 创建

        public static FormulaInfo CreateAsChild(int index)
        {
            // Runs Child_Create through the data portal with the given index; each call gets a new
            // Guid and new default children.
            return DataPortal.CreateChild<FormulaInfo>(index);
        }

        [UsedImplicitly]
        [Obfuscation]
        private void Child_Create(int index)
        {
            using (BypassPropertyChecks)
            {
                //设置基标识
                Id = Guid.NewGuid();
                Index = index;

                //设置属性
                NormalInfo = FormulaNormalInfo.CreateAsChild();

                //设置数据
                FormulaDataInfo = FormulaDataPropertyInfo.CreateAsChild();
            }
            base.Child_Create();
        }
        #endregion

        #region 方法: 名称有效性校验

        /// <summary>
        /// Builds the path from the current project location, HMI\System\Recipe\ and the recipe
        /// name plus .cfg; if a file already exists there it shows an error naming the path and
        /// returns false, otherwise true. It only checks and creates nothing.
        /// </summary>
        public bool CheckNameValid()
        {
            string path =
                Path.Combine(
                    Path.Combine(
                        AppService.Invoke<string>("GetCurrentProjectLocation"),
                       "HMI\\System\\Recipe\\"), this.NormalInfo.Name + ".cfg");
            if (File.Exists(path))
            {
                MessageService.ShowError(StringParser.Parse("${res:FormularFileExist}").FormatWith(path));
                return false;
            }
            return true;
        }
        #endregion

        /// <summary>
        /// 插入
        /// </summary>
        protected override void Child_Insert()
        {


            // The file name is fixed from the recipe name at insert time, by the same path rule as
            // CheckNameValid, before the base class writes the file.
            string path = Path.Combine(AppService.Invoke<string>("GetCurrentProjectLocation"),
                       "HMI\\System\\Recipe\\");
            base.FileName = Path.Combine(path, this.NormalInfo.Name + ".cfg");
            base.Child_Insert();
        }

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);

            // A change in the general info copies its name into the data part; any other child
            // change recomputes the total length.
            if (e.ChildObject == this.NormalInfo)
            {
                FormulaDataInfo.FormulaName = NormalInfo.Name;
            }
            else
            {
                RefreshFormulaLength();
            }

        }

        /// <summary>
        /// 刷新配方长度
        /// 如果配方类型中有数组，则需要乘以其长度
        /// </summary>
        private void RefreshFormulaLength()
        {
            int length = 0;

            // Grouped items count GroupLength times StringLength, single items count StringLength.
            // Example: a group of 3 with StringLength 4 plus a single item with StringLength 2
            // gives 3*4 + 2 = 14.
            foreach (FormulaDataInfo data in this.FormulaDataInfo.FormulaDataInfos)
            {
                if (data.IsDataGroup)
                {
                    length += data.GroupLength*data.StringLength;
                }
                else
                {
                    length += data.StringLength;
                }
                
            }

            this.NormalInfo.FormulaLength = length;

        }

        /// <summary>
        /// Children are replaced only when the DTO carries them; a DTO without NormalInfo or
        /// FormulaDataInfo leaves those properties as they were.
        /// </summary>
        private void LoadFromDto(FormulaInfoDto formulaInfoDto)
        {
            if (formulaInfoDto == null)
            {
                throw new ArgumentNullException("formulaInfoDto");
            }

            using (BypassPropertyChecks)
            {
                Id = formulaInfoDto.Id;

                if (formulaInfoDto.NormalInfo != null)
                {
                    NormalInfo = FormulaNormalInfo.FetchAsChild(formulaInfoDto.NormalInfo);
                }

                if (formulaInfoDto.FormulaDataInfo != null)
                {
                    FormulaDataInfo = FormulaDataPropertyInfo.FetchAsChild(formulaInfoDto.FormulaDataInfo);
                }

                Index = formulaInfoDto.Index;

                formulaInfoDto.IsRecipe = IsRecipe;
            }
        }
        /// <summary>
        /// fetch methods
        /// </summary>
        [Obfuscation]
        protected override void Child_Fetch(string fileName)
        {
            // The base fetch runs first with the file name, then the DTO is read from that same
            // file.
            base.Child_Fetch(fileName);

            FormulaInfoDto formulaInfoDto =
                DataContractSerializerHelper.LoadDto<FormulaInfoDto>(fileName);

            // IsRecipe is taken from the DTO before LoadFromDto runs and before OnFetched.
            IsRecipe = formulaInfoDto.IsRecipe;
            LoadFromDto(formulaInfoDto);

            OnFetched();

            //数据升级
            //修正显示文件名何配方名不一致
            if (formulaInfoDto.Version < 3)
            {
                // Files with a version below 3 are written straight back through Save, which also
                // moves the file when its name and the recipe name differ.
                Save(fileName);
            }
        }


        /// <summary>
        /// Example: with fileName ...\Recipe\Old.cfg and a recipe named New, the DTO is written to
        /// ...\Recipe\New.cfg, Old.cfg is deleted and the object's file name becomes the new path;
        /// when the names match, the file is simply overwritten.
        /// </summary>
        protected override void Save(string fileName)
        {
            FormulaInfoDto formulaInfoDto = SaveTo();

            //判断文件名和路径配方名是否相同
            if (!Path.GetFileNameWithoutExtension(fileName).Equals(formulaInfoDto.NormalInfo.Name))
            {
                string filepath = Path.Combine(Path.GetDirectoryName(fileName), formulaInfoDto.NormalInfo.Name + ".cfg");
                DataContractSerializerHelper.SaveDto(formulaInfoDto, filepath);
                File.Delete(fileName);
                // When nothing is found at the lowercased new path, a freshly built DTO is written
                // to the new path again.
                if (!File.Exists(filepath.ToLower()))
                {
                    DataContractSerializerHelper.SaveDto(SaveTo(), filepath);
                }
                UpdateFileName(filepath);
            }
            else
            {
                DataContractSerializerHelper.SaveDto(SaveTo(), fileName);
            }
        }

        /// <summary>
        /// Builds a new DTO on every call, so each child fills a sub-DTO created here; the DTO is
        /// stamped with version 2.
        /// </summary>
        private FormulaInfoDto SaveTo()
        {
            FormulaInfoDto formulaInfoDto =
                new FormulaInfoDto
                    {
                        Id = Id
                    };

            if (NormalInfo != null)
            {
                if (formulaInfoDto.NormalInfo == null)
                {
                    formulaInfoDto.NormalInfo = new FormulaNormalInfoDto();
                }
                NormalInfo.Save(formulaInfoDto.NormalInfo);
            }

            if (FormulaDataInfo != null)
            {
                if (formulaInfoDto.FormulaDataInfo == null)
                {
                    formulaInfoDto.FormulaDataInfo = new FormulaDataPropertyInfoDto();
                }
                FormulaDataInfo.Save(formulaInfoDto.FormulaDataInfo);
            }

            formulaInfoDto.Index = Index;

            formulaInfoDto.Version = 2;

            formulaInfoDto.IsRecipe = IsRecipe;

            return formulaInfoDto;
        }
    }
}

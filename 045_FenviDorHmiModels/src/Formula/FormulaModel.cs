/*
 * Serializable formula model that loads from and saves to FormulaInfoDto, either directly or
 * through a file read and written by DataContractSerializerHelper. Loading copies the id and index
 * and builds the normal and data-property sections only when the DTO contains them. A DTO older
 * than version 2 that has a normal section is upgraded by saving a version 2 file into the current
 * project straight away. ParallelLoadFormulas loads every formula configuration file of a project
 * concurrently.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

using Torvoto.Annotations;
using Torvoto;
using FenviDor.Hmi.Formula;
using FenviDor.Hmi.Services;
using FenviDor.HMI.Formula;
using FenviDor.Utility;

namespace FenviDor.Hmi.Models.Formula
{
    [Serializable]
    public class FormulaModel : ModelBaseModel , IFormulaModel
    {
        public Guid Id
        {
          get ; set ;
        }

        /// <summary>
        /// Null when the loaded DTO had no normal section; Normal then returns null as well.
        /// </summary>
        public FormulaNormalModel NormalInfo
        {
          get ; set ;
        }

        public FormulaDataPropertyModel FormulaDataInfo
        {
            get ; set ;
        }

        public IFormulaNormalModel Normal => NormalInfo;

        public int Index
        {
            get ; set ;
        }

        IFormulaDataPropertyModel IFormulaModel.DataProperty => FormulaDataInfo;

        [NotNull]
        public static FormulaModel Load([NotNull]FileName fileName)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }

            return Load(DataContractSerializerHelper.LoadDto<FormulaInfoDto>(fileName));
        }

        [NotNull]
        public static FormulaModel Load(FormulaInfoDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }

            var formulaInfoModel = new FormulaModel();

            formulaInfoModel.LoadCore(dto);

            // Files older than version 2 that have a normal section are rewritten straight away as
            // version 2. This needs an open current project, and the file name is built from the recipe name.
            if (dto.Version < 2 && formulaInfoModel.NormalInfo != null)
            {
                // Example: a recipe named Mix in project directory D is saved to
                // D\HMI\System\Recipe\Mix.cfg.
                var fileName = Path.Combine(HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory + "\\HMI\\System\\Recipe\\" , formulaInfoModel.NormalInfo.Name + ".cfg");

                formulaInfoModel.Save(fileName);
            }


            return formulaInfoModel;
        }

        /// <summary>
        /// Sections missing from the DTO are skipped, which leaves the matching properties as they
        /// were; on a newly constructed model that is null.
        /// </summary>
        private void LoadCore([NotNull]FormulaInfoDto formulaInfoDto)
        {
            Id = formulaInfoDto.Id;

            if (formulaInfoDto.NormalInfo != null)
            {
                NormalInfo = FormulaNormalModel.Load(formulaInfoDto.NormalInfo);
            }

            if (formulaInfoDto.FormulaDataInfo != null)
            {
                FormulaDataInfo = FormulaDataPropertyModel.Load(formulaInfoDto.FormulaDataInfo);
            }

            Index = formulaInfoDto.Index;
        }

        [NotNull]
        public FormulaInfoDto Save()
        {
            var formulaInfoDto = new FormulaInfoDto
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
            return formulaInfoDto;
        }

        /// <summary>
        /// Serializes the DTO produced by Save() to fileName; Load calls this to perform the
        /// version upgrade.
        /// </summary>
        public void Save(string fileName)
        {
            var preProductInfoDto = Save();
            DataContractSerializerHelper.SaveDto(preProductInfoDto, fileName);
        }

        [NotNull]
        public static IEnumerable<FormulaModel> ParallelLoadFormulas([NotNull]DirectoryName projectDirectory)
        {
            if (projectDirectory == null)
            {
                throw new ArgumentNullException("projectDirectory");
            }

            var result = new ConcurrentQueue<FormulaModel>();
            Parallel.ForEach(HmiPathManager.Formula.GetFormulaConfigFileNames(projectDirectory), fileName => result.Enqueue(Load(fileName)));
            return result;
        }
    }

}

/*
 * Loads the recipe files in a project's recipe folder into a list of FormulaInfo children, and
 * saves that list. Load runs Child_Fetch through the data portal. For each .cfg file, Child_Fetch
 * reads the DTO and reconciles the recipe name stored inside it with the file name, either by
 * rewriting the file or by renaming it. It then fetches a FormulaInfo from the resulting path.
 */
using System;
using System.IO;
using System.Linq;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Utility;

namespace FenviDor.HMI.Formula
{
    [Serializable]
    public class FormulaCollection : XmlModelList<FormulaCollection, FormulaInfo>
    {
        /// <summary>
        /// Created empty when the class is first used; Load returns a new collection and does not
        /// fill this one.
        /// </summary>
        public static FormulaCollection FormulaLists = new FormulaCollection();

        public static FormulaCollection Load(string projectLocation)
        {
            return Csla.DataPortal.FetchChild<FormulaCollection>(projectLocation);
        }

        protected void Child_Fetch(string projectLocation)
        {
            // The folder is created when it is missing, so GetFiles does not throw and a new
            // project loads an empty list.
            string recipeFolder = Path.Combine(projectLocation, @"HMI\System\Recipe\");
            if (!Directory.Exists(recipeFolder))
            {
                Directory.CreateDirectory(recipeFolder);
            }
            string[] recipeFilesPath = Directory.GetFiles(recipeFolder, "*.cfg", SearchOption.TopDirectoryOnly);
            try
            {
                // List-changed events stay off while loading, so adding many files raises no
                // per-item notifications. The finally block turns them back on even if reading a
                // file throws.
                this.RaiseListChangedEvents = false;
                foreach (string item in recipeFilesPath)
                {
                    // A GetFiles pattern with a three-letter extension also matches longer
                    // extensions such as .cfgx, so the exact, case-sensitive extension is checked
                    // again here.
                    if (item.Substring(item.LastIndexOf(".")) == ".cfg")
                    {
                        string fileName = item;
                        FormulaInfoDto uiInfoDto = DataContractSerializerHelper.LoadDto<FormulaInfoDto>(item);

                        // A DTO without NormalInfo has no name and is loaded unchanged.
                        string name = uiInfoDto.NormalInfo != null ? uiInfoDto.NormalInfo.Name : null;
                        // The comparison ignores case, so a recipe named Mix stored in mix.cfg is
                        // not renamed.
                        if (name != null && !Path.GetFileNameWithoutExtension(item).ToLower().Equals(name.ToLower()))
                        {
                            // A name that cannot be a file name, or whose file another recipe
                            // already has, gives way: the recipe takes the file's name and the file
                            // is rewritten in place.
                            if (name.Contains("/") || name.Contains("\\") || !(ICSharpCode.Core.FileUtility.IsValidPath(name))
                                || File.Exists(Path.Combine(Path.GetDirectoryName(item), name + ".cfg")))
                            {
                                uiInfoDto.NormalInfo.Name = Path.GetFileNameWithoutExtension(item);
                                DataContractSerializerHelper.SaveDto<FormulaInfoDto>(uiInfoDto, item);
                            }
                            else
                            {
                                // Writes the DTO under the name it holds, deletes the old file and
                                // loads from the new path; for example, Recipe1.cfg holding the
                                // name Mix becomes Mix.cfg. The file list was taken before the
                                // loop, so the new file is not visited again.
                                string newFileName = Path.Combine(Path.GetDirectoryName(item), name + ".cfg");
                                DataContractSerializerHelper.SaveDto(uiInfoDto, newFileName);
                                File.Delete(item);
                                fileName = newFileName;
                            }
                        }

                        // Each file is added only once.
                        if (!this.Any(formula => formula.FileName == fileName))
                        {
                            this.Add(FormulaInfo.FetchAsChild(fileName));
                        }
                    }
                }
            }
            finally
            {
                this.RaiseListChangedEvents = true;
            }
        }

        public override FormulaCollection Save()
        {
            return base.SaveCore();
        }
    }
}

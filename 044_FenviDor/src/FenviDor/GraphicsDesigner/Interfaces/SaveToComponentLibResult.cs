/*
 * Reports the outcome of saving to a component library: a success result carries the component
 * name and category id.
 */
using System;

namespace FenviDor.GraphicsDesigner.Interfaces
{
    public class SaveToComponentLibResult
    {
        public bool Result {get; private set;}
        public string ComponentName { get; private set; }
        public Guid ComponentCategoryId { get; private set; }
        public static SaveToComponentLibResult CreateSuccessResult(string componentName, Guid componentCategoryId)
        {
            var result = new SaveToComponentLibResult();
            result.Result = true;
            result.ComponentName = componentName;
            result.ComponentCategoryId = componentCategoryId;
            return result;
        }

        /// <summary>
        /// A failure result keeps the defaults: Result false, ComponentName null and
        /// ComponentCategoryId Guid.Empty.
        /// </summary>
        public static SaveToComponentLibResult CreateFailResult()
        { 
            return new  SaveToComponentLibResult();
        }
    }
}

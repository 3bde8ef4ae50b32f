/*
 * A project-level model holding the root of the graph library's category tree. DoLoad lets the
 * base load first, then builds the root from ProjectDirectory. The root is set with LoadProperty,
 * so no Csla rule checks run on it.
 */
using System;
using Csla;
using FenviDor.Asynchronous;
using FenviDor.Model;
using FenviDor.Services.Fs;

namespace FenviDor.HMI
{
	[Serializable]
	public class GraphLibInfo : ProjectModelBase<GraphLibInfo>
	{
        public static readonly PropertyInfo<GraphCategory> RootGraphCategoryProperty = RegisterProperty<GraphCategory>(c => c.RootGraphCategory);

        public GraphCategory RootGraphCategory
        {
		    get { return GetProperty(RootGraphCategoryProperty); }
		    private set { LoadProperty(RootGraphCategoryProperty, value); }
        }

	    /// <summary>
	    /// The three shortcuts depend on the root's child order. Index 0 is the project category, 1
	    /// is favorites and 2 is system, so these getters need at least three children.
	    /// </summary>
	    public GraphCategory CurrentProjectGraphCategory
	    {
		    get { return RootGraphCategory.ChildCategories[0]; }
	    }

	    public GraphCategory FavoritesGraphCategory
	    {
		    get { return RootGraphCategory.ChildCategories[1]; }
	    }

	    public GraphCategory SystemGraphCategory
	    {
		    get { return RootGraphCategory.ChildCategories[2]; }
	    }

	    private GraphLibInfo()
	    {
	        
	    }

        protected override void DoLoad(IProgressMonitor progressMonitor)
        {
            base.DoLoad(progressMonitor);
            RootGraphCategory = GraphCategory.GetRootCategory(ProjectDirectory);
        }
    } 
}

/*
 * Holds the string names of the locators; each value is spelled exactly like its field name.
 */
namespace FenviDor.Locating
{
	/// <summary>
	/// Locator常量
	/// </summary>
	public class LocatorConstants
	{
		// locator名称
        public static readonly string ProjectModelTreeLocator = "ProjectModelTreeLocator";
        public static readonly string ReferencePadLocator = "ReferencePadLocator";

    }
}

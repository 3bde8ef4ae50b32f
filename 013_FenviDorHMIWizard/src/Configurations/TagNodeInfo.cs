/*
 * Holds an id, full name and level for one tag node; Update replaces all three in a single call.
 */
namespace FenviDor.HMIWizard.Configurations
{
    internal class TagNodeInfo
    {
        public string Id { get; set; }

        public string FullName { get; set; }

        public int Level { get; set; }

        public void Update(string id, string fullName, int level)
        {
            Id = id;
            FullName = fullName;
            Level = level;
        }
    }
}

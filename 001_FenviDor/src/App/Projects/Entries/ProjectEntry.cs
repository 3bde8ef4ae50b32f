/*
 * Holds a project's id, name, rank and weight. The constructor sets them, and the private setters
 * mean outside code can read them but never change them.
 */
namespace App.Projects.Entries
{
    internal class ProjectEntry : hQqeGDmaUHZJa9ScaIN.EntryBase
    {
        private int id;
        private string name;
        private int rank;
        private int weight;

        public int Id
        {
            get
            {
                return id;
            }
            private set
            {
                id = value;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
            private set
            {
                name = value;
            }
        }

        public int Rank
        {
            get
            {
                return rank;
            }
            private set
            {
                rank = value;
            }
        }

        public int Weight
        {
            get
            {
                return weight;
            }
            private set
            {
                weight = value;
            }
        }

        /// <summary>
        /// Values are stored as given with no checks, so the name may be null and the rank and
        /// weight may be any int, including negative ones.
        /// </summary>
        public ProjectEntry(int id, string name, int rank, int weight)
        {
            Weight = weight;
            Rank = rank;
            Name = name;
            Id = id;
        }
    }
}

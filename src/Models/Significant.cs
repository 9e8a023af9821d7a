/*
 * Holds the counts and gene ID lists for one named group. A graph model sets the total, up and
 * down counts and then calls one of the Make variants to derive the significant count.
 */
using System.Collections.Generic;

namespace ExcelAddIn1.Models
{
    public class Significant
    {
        /// <summary>
        /// Set from the constructor argument; the graph models also use this same string as their
        /// dictionary key.
        /// </summary>
        public string name = "";
        public int count = 0;
        public int significantCount = 0;
        public int significantUpCount = 0;
        public int significantDnCount = 0;
        

        List<string> allGene = new List<string>();
        public List<string> AllGene { get { return allGene; } }

        List<string> upGene = new List<string>();
        public List<string> UpGene { get { return upGene; } }

        List<string> dnGene = new List<string>();
        public List<string> DnGene { get { return dnGene; } }

        public Significant(string name)
        {
            this.name = name;
        }

        public string SimpleInfo()
        {
            return name + "\n" +
                "Total Count: " + count.ToString() + "\n" +
                "Significant Count: " + significantCount.ToString() + "\n" +
                "Significant Up Count: " + significantUpCount.ToString() + "\n" +
                "Significant Down Count: " + significantDnCount.ToString();
        }

        public void Make()
        {
            // Significant count is the up count plus the down count, so 12 up and 5 down give 17;
            // Make_CT and Make_HVG compute the same sum.
            significantCount = significantUpCount + significantDnCount;
        }

        public void Make_CT()
        {
            significantCount = significantUpCount + significantDnCount;
        }
        public void Make_HVG()
        {
            significantCount = significantUpCount + significantDnCount;
        }
    }
}

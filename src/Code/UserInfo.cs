/*
 * Holds the user's analysis settings and references to two view models. These cover the fold, read
 * and p-value thresholds, the samples to filter by and the IDs to find. The defaults are a fold of
 * 2, a read value of 1 and a p-value of 0.05.
 */
using ExcelAddIn1.ViewModel;
using System.Collections.Generic;

namespace ExcelAddIn1.Code
{
    public class UserInfo
    {
        public float FoldValue = 2;
        public float ReadValue = 1;
        public float PValue = 0.05f;
        public List<string> FilterSamples = new List<string>();

        public List<string> FindIDS = new List<string>();
        public DataFilterViewModel DataFilterViewModel;
        public GeneGroupViewModel GeneGroupViewModel;
        public UserInfo() { }
        private List<string> compares;
        void PopulateCompares()
        {
        }
        private List<string> samples;
        void PopulateSamples()
        {
        }
    }
}

/*
 * Filters the current report to rows whose per-sample log2 averages follow a chain of comparisons
 * the user sets up. Each ConditionModel names a sample and an operator, and neighbouring
 * conditions form one comparison between their _Avg_NRC_Log2 columns. PatternSearch joins these
 * comparisons with AND, selects the matching table rows and hands their primary keys to
 * FilterWithKey. Samples are gathered once from the report's comparisons, and the condition list
 * starts with two entries.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using Syncfusion.Windows.Shared;

namespace ExcelAddIn1.ViewModel
{
    public class GenePatternViewModel2 : NotificationObject
    {
        /// <summary>
        /// Auto-property; replacing the collection raises no change notification.
        /// </summary>
        public ObservableCollection<ConditionModel> Conditions { get; set; }
        List<string> Samples;

        List<string> Operators;

        /// <summary>
        /// PopulateSamples must run before AddCondition, which indexes into Samples; the two
        /// starting conditions give one comparison.
        /// </summary>
        public GenePatternViewModel2()
        {
            PopulateSamples();
            PopulateOperators();
            Conditions = new ObservableCollection<ConditionModel>();
            AddCondition();
            AddCondition();
        }

        public void AddCondition()
        {
            // A new condition starts on the sample at its own index with operator =, and the count
            // is capped at the number of samples.
            if (Conditions.Count == Samples.Count)
            {
                MessageBox.Show("조건의 개수는 샘플의 개수보다 많을 수 없습니다.");
            }
            else
            {
                int count = Conditions.Count;
                string sample = Samples[count];
                Conditions.Add(new ConditionModel() { SampleName = sample, Pattern = "=" });
            }
        }

        public void DelCondition()
        {
            // Deletion stops when exactly two conditions remain.
            if (Conditions.Count == 2)
            {
                MessageBox.Show("더이상 조건을 삭제 할 수 없습니다.");
            }
            else
            {
                int count = Conditions.Count;
                Conditions.RemoveAt(count - 1);
            }
        }

        public void PatternSearch()
        {
            BaseReport report = Globals.ExDEGAAddIn.CurrentReport;
            System.Data.DataTable table = report.GetDataTable();
            string queryString = "";

            // lastPair is the number of comparisons, and the branch adds AND after every
            // comparison but the last. Conditions X > and Y = give
            // [X_Avg_NRC_Log2]>[Y_Avg_NRC_Log2]. With fewer than two conditions the loop does not
            // run, and the empty query makes Select return every row.
            int lastPair = Conditions.Count - 1;
            for (var i = 0; i < lastPair; i++)
            {
                if (i != (lastPair - 1))
                {
                    queryString = queryString + "[" + Conditions[i].SampleName + "_Avg_NRC_Log2]" + Conditions[i].Pattern;
                    queryString = queryString +"[" + Conditions[i + 1].SampleName + "_Avg_NRC_Log2]";
                    queryString = queryString + " AND ";
                }
                else
                {
                    queryString = queryString + "[" + Conditions[i].SampleName + "_Avg_NRC_Log2]" + Conditions[i].Pattern;
                    queryString = queryString + "[" + Conditions[i + 1].SampleName + "_Avg_NRC_Log2]";
                }
            }

            var matchedRows = table.Select(queryString);

            // Matching rows are reduced to their primary key strings, which go to the key filter.
            List<string> filteredIds = matchedRows.AsEnumerable().Select(r => r.Field<string>(report.PrimaryKey)).ToList();
            report.FilterWithKey(filteredIds.ToArray(), true);
        }

        public List<string> SampleComboBoxItemsSource
        {
            get
            {
                return this.Samples;
            }
        }

        /// <summary>
        /// Collects each comparison's control and external names in order, skipping names already
        /// present.
        /// </summary>
        private void PopulateSamples()
        {
            Samples = new List<string>();
            BaseReport report = Globals.ExDEGAAddIn.CurrentReport;


            foreach (string compareName in report.Compares)
            {
                string controlName = report.GetControlName(compareName);
                string externalName = report.GetExternalName(compareName);
                if (!Samples.Contains(controlName))
                {
                    Samples.Add(controlName);
                }
                if (!Samples.Contains(externalName))
                {
                    Samples.Add(externalName);
                }
            }
        }

        public List<string> ComboBoxItemsSource
        {
            get
            {
                return this.Operators;
            }
        }
        /// <summary>
        /// Operator choices offered for each condition; each is written into the query as it
        /// stands.
        /// </summary>
        private void PopulateOperators()
        {
            this.Operators = new List<string>();
            this.Operators.Add("<");
            this.Operators.Add(">");
            this.Operators.Add("=");
        }
        public class ConditionModel : NotificationObject
        {
            private string _name;
            private string pattern;

            public string SampleName { get { return this._name; } set { this._name = value; RaisePropertyChanged("SampleName"); } }
            public string Pattern { get { return this.pattern; } set { this.pattern = value; RaisePropertyChanged("Pattern"); } }
        }
    }
}

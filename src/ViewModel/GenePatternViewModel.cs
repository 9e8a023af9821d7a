/*
 * Lets the user build an ordered chain of sample conditions and filters the current report to the
 * rows that satisfy it. Samples come from the control and external names of every comparison,
 * without repeats, and each condition pairs a sample with one of the operators <, > or =.
 * PatternSearch compares each condition's sample column with the next condition's, using the first
 * one's operator, and joins the comparisons with AND. It passes the primary keys of matching rows
 * to the report's key filter. The constructor starts with two conditions and must fill Samples
 * before adding them.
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
    public class GenePatternViewModel : NotificationObject
    {
        List<string> Samples;

        List<string> Operators;

        private ObservableCollection<ConditionModel> _conditions;
        /// <summary>
        /// Replacing the collection raises no change notification; the constructor assigns it once.
        /// </summary>
        public ObservableCollection<ConditionModel> Conditions { get => this._conditions; set => this._conditions = value; }

        /// <summary>
        /// With fewer than two samples, each AddCondition call that finds the list full shows a
        /// message instead of adding, so the list starts shorter.
        /// </summary>
        public GenePatternViewModel()
        {
            PopulateSamples();
            PopulateOperators();
            Conditions = new ObservableCollection<ConditionModel>();
            AddCondition();
            AddCondition();
        }

        public void AddCondition()
        {
            // A new condition takes the sample at its own index, so the i-th added condition
            // starts on the i-th sample with =; the list never grows past the sample count.
            if (Conditions.Count == Samples.Count)
            {
                MessageBox.Show("조건의 개수는 샘플의 개수보다 많을 수 없습니다.");
            }
            else
            {
                int nextIndex = Conditions.Count;
                string sampleName = Samples[nextIndex];
                Conditions.Add(new ConditionModel() { SampleName = sampleName, Pattern = "=" });
            }
        }

        public void DelCondition()
        {
            // One comparison needs two conditions; with fewer than two samples the list holds
            // fewer still, and none is deleted.
            if (Conditions.Count <= 2)
            {
                MessageBox.Show("더이상 조건을 삭제 할 수 없습니다.");
            }
            else
            {
                Conditions.RemoveAt(Conditions.Count - 1);
            }
        }

        public void PatternSearch()
        {
            BaseReport report = Globals.ExDEGAAddIn.CurrentReport;
            System.Data.DataTable table = report.GetDataTable();
            string expression = "";

            // For conditions A <, B >, C = the expression is [A_Avg_NRC_Log2]<[B_Avg_NRC_Log2] AND
            // [B_Avg_NRC_Log2]>[C_Avg_NRC_Log2], so the last condition's operator is never used.
            // With fewer than two conditions the expression is empty, and Select returns every
            // row.
            int lastPair = Conditions.Count - 1;
            for (var index = 0; index < lastPair; index++)
            {
                expression += "[" + Conditions[index].SampleName + "_Avg_NRC_Log2]" + Conditions[index].Pattern;
                expression += "[" + Conditions[index + 1].SampleName + "_Avg_NRC_Log2]";
                if (index != (lastPair - 1))
                {
                    expression += " AND ";
                }
            }

            DataRow[] matchedRows = table.Select(expression);

            // Keys are read as strings from the report's primary key column.
            List<string> matchedKeys = matchedRows.AsEnumerable().Select(r => r.Field<string>(report.PrimaryKey)).ToList();
            report.FilterWithKey(matchedKeys.ToArray(), true);
        }

        public List<string> SampleComboBoxItemsSource
        {
            get
            {
                return this.Samples;
            }
        }

        /// <summary>
        /// Order follows report.Compares, with each comparison's control name before its external
        /// name.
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

/*
 * Builds the chart data for cell-type categories from the current report. Each row's non-public
 * ObjectID is copied into an ID column, and rows whose fold-change columns all pass the up or down
 * threshold are collected as two lists of those IDs. Every cell type's gene list is then
 * intersected with the two lists. Each cell type yields one Sales item for the up/down bar chart
 * and one Model item for the pie chart, and YMaximum sets the bar axis top from the largest
 * percentage. The selection handlers pass a clicked category to the report's GeneGroupViewModel
 * through Select2, and the bar handlers then narrow the report to that category's up or down
 * genes.
 */
using Syncfusion.UI.Xaml.Charts;
using Syncfusion.Windows.Shared;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
namespace ExcelAddIn1.ViewModel
{
    public class GeneCategoryPlotViewModel2 : NotificationObject
    {
        /// <summary>
        /// Pie chart items, one per cell type in report.CellType order; only the constructor fills
        /// it.
        /// </summary>
        public IList<Model> Data { get; set; }
        /// <summary>
        /// Bar chart items, one per cell type, added in the same order as Data.
        /// </summary>
        public ObservableCollection<Sales> SalesCollection { get; set; }
        float yMaximum = 0.0f;
        /// <summary>
        /// Raises change notification so a bound axis maximum updates; the constructor sets it
        /// once, after all categories are added.
        /// </summary>
        public float YMaximum { get { return this.yMaximum; } set { this.yMaximum = value; RaisePropertyChanged("YMaximum"); } }
        /// <summary>
        /// Any exception, such as no current report or a filter column missing from the table, is
        /// swallowed. Data and SalesCollection then keep whatever categories were added before the
        /// failure.
        /// </summary>
        public GeneCategoryPlotViewModel2()
        {
            try
            {
                SalesCollection = new ObservableCollection<Sales>();
                Data = new List<Model>();
                BaseReport report = Globals.ExDEGAAddIn.CurrentReport;
                DataTable reportTable = report.GetDataTable();
                List<string> objectIds = new List<string>();
                foreach (DataRow dr in reportTable.Rows)
                {
                    // Reads the non-public instance field named ObjectID of each DataRow through
                    // reflection. If no field has that name, GetField returns null, GetValue
                    // throws, and the constructor ends in the catch.
                    FieldInfo field = typeof(DataRow).GetField("ObjectID", BindingFlags.NonPublic | BindingFlags.Instance);
                    objectIds.Add(field.GetValue(dr).ToString());
                }
                // The column added below changes the report's own table.
                var idColumn = new DataColumn("ID", typeof(string));
                DataRow row = null;

                // When an ID column exists, the last column is removed before the Add below,
                // because adding a second column named ID would throw DuplicateNameException; this
                // relies on that column having been appended last.
                if (reportTable.Columns.Contains("ID")) { reportTable.Columns.RemoveAt(reportTable.Columns.Count - 1); }
                reportTable.Columns.Add(idColumn);
                for (int i = 0; i < objectIds.Count; i++)
                {
                    // Each row gets its own ID; objectIds was read in the same row order.
                    row = reportTable.Rows[i];
                    row[idColumn] = objectIds[i];
                }

                // The found rows, none when no row's ID is in FindIDS, where CopyToDataTable would
                // throw and end the constructor in the catch with empty chart collections.
                DataRow[] foundRows = reportTable.AsEnumerable()
                   .Where(r => report.UserInfo.FindIDS.Contains(r["ID"]))
                   .ToArray();
                // Filtered Data일때의 Cell Type 계산 (아마도?)
                float foldUp = report.UserInfo.FoldValue;
                // The down threshold is the reciprocal of the fold value: with FoldValue 2, up
                // means _FC > 2 and down means _FC < 0.5.
                float foldDn = 1.0f / report.UserInfo.FoldValue;
                List<string> upGenes = null;
                List<string> dnGenes = null;
                string queryString = string.Empty;
                // Joins one clause per filter sample with AND, so a row counts as up only if it
                // passes in every sample. With samples A and B and fold 2, the query is ([A_FC] >
                // 2) AND ([B_FC] > 2). InvariantCulture keeps the decimal point a period in any
                // locale.
                foreach (string selectedSample in report.UserInfo.FilterSamples)
                {
                    if (!string.IsNullOrEmpty(queryString))
                    {
                        queryString += " AND ";
                    }

                    queryString += "([" + selectedSample + "_FC] > " + foldUp.ToString(CultureInfo.InvariantCulture) + ")";
                }
                // With no filter samples the query stays empty and Select returns every row, so
                // every row is counted as up, and likewise as down below.
                DataRow[] filteredRows = reportTable.Select(queryString);
                upGenes = new List<string>();
                foreach (DataRow dr in filteredRows)
                {
                    FieldInfo field = typeof(DataRow).GetField("ObjectID", BindingFlags.NonPublic | BindingFlags.Instance);
                    upGenes.Add(field.GetValue(dr).ToString());
                }
                queryString = string.Empty;
                foreach (string selectedSample in report.UserInfo.FilterSamples)
                {
                    if (!string.IsNullOrEmpty(queryString))
                    {
                        queryString += " AND ";
                    }

                    queryString += "([" + selectedSample + "_FC] < " + foldDn.ToString(CultureInfo.InvariantCulture) + ")";
                }
                filteredRows = reportTable.Select(queryString);
                dnGenes = filteredRows.AsEnumerable().Select(r => r.Field<string>(report.PrimaryKey)).ToList<string>();
                dnGenes = new List<string>();
                foreach (DataRow dr in filteredRows)
                {
                    FieldInfo field = typeof(DataRow).GetField("ObjectID", BindingFlags.NonPublic | BindingFlags.Instance);
                    dnGenes.Add(field.GetValue(dr).ToString());
                }
                // Start
                List<string> totalGenes = null;
                List<string> cellTypeUpGenes = null;
                List<string> cellTypeDnGenes = null;
                List<string> geneList = null;
                float maxValue = 0.0f;
                // For each cell type, the gene list is matched by string against the up and down
                // ID lists; Intersect and Union also drop duplicates.
                foreach (string celltype in report.CellType)
                {
                    geneList = report.GetGeneListWithGeneGroup2(celltype);
                    cellTypeUpGenes = geneList.Intersect(upGenes).ToList();
                    cellTypeDnGenes = geneList.Intersect(dnGenes).ToList();

                    totalGenes = cellTypeUpGenes.Union(cellTypeDnGenes).ToList();

                    // Percentages are of the cell type's own gene list: 10 up and 5 down out of
                    // 200 give UpPercent 5 and DnPercent 2.5. An empty gene list makes the float
                    // division 0/0, which yields NaN.
                    float upPercent = (float)cellTypeUpGenes.Count() / geneList.Count() * 100;
                    float dnPercent = (float)cellTypeDnGenes.Count() / geneList.Count() * 100;
                    maxValue = Math.Max(upPercent, maxValue);
                    maxValue = Math.Max(dnPercent, maxValue);
                    SalesCollection.Add(new Sales { Category = celltype, UpPercent = upPercent, DnPercent = dnPercent, Up = cellTypeUpGenes.Count(), Down = cellTypeDnGenes.Count(), UpGenes = cellTypeUpGenes, DownGenes = cellTypeDnGenes });
                    // Pie Chart Data
                    float percent = (((float)cellTypeUpGenes.Count() + cellTypeDnGenes.Count()) / geneList.Count());
                    // Percent here is a fraction, not a percentage: the example above gives 15 /
                    // 200 = 0.075. Count is the size of the cell type's whole gene list.
                    Data.Add(new Model() { Category = celltype, Percent = percent, Count = geneList.Count(), SignificantCount = totalGenes.Count(), SignificantUpCount = cellTypeUpGenes.Count(), SignificantDnCount = cellTypeDnGenes.Count(), Genes = totalGenes });
                }
                // Math.Round rounds halves to even before the 1 is added, so a largest value of 5
                // gives 6 and 2.5 gives 3.
                YMaximum = (float)Math.Round(maxValue) + 1;
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Clears all three group lists, then selects the cell type whose name equals the slice's
        /// category, which reruns Filter.
        /// </summary>
        internal void PieChart_Selected(ChartSegment selectedSegment)
        {
            // Only slices bound to a Model item go on; anything else returns without changing the
            // selection.
            Model data = selectedSegment.Item as Model;

            if (data == null) return;

            Debug.WriteLine(data.Category);

            BaseReport report = Globals.ExDEGAAddIn.CurrentReport;
            report.UserInfo.GeneGroupViewModel.Select2(data.Category);
        }
        /// <summary>
        /// Selecting the category through Select2 clears every other group selection and reruns the
        /// group filter before the key filter below.
        /// </summary>
        public void BarChart_UpSelected(ChartSegment selectedSegment)
        {
            Sales data = selectedSegment.Item as Sales;

            if (data == null) return;

            BaseReport report = Globals.ExDEGAAddIn.CurrentReport;
            report.UserInfo.GeneGroupViewModel.Select2(data.Category);
            // Runs after Select2, so the key filter with this category's up genes is applied last.
            report.FilterWithKey(data.UpGenes.ToArray(), true);
        }
        /// <summary>
        /// Works like the up handler, but filters the report to the category's down genes.
        /// </summary>
        public void BarChart_DownSelected(ChartSegment selectedSegment)
        {
            Sales data = selectedSegment.Item as Sales;

            if (data == null) return;

            BaseReport report = Globals.ExDEGAAddIn.CurrentReport;
            report.UserInfo.GeneGroupViewModel.Select2(data.Category);
            report.FilterWithKey(data.DownGenes.ToArray(), true);
        }
        /// <summary>
        /// Pie chart item for one cell type; Info joins the category name and the four counts into
        /// a label with one value per line.
        /// </summary>
        public class Model
        {
            public string Category { get; set; }
            public float Percent { get; set; }
            public int Count { get; set; }
            public int SignificantCount { get; set; }
            public int SignificantUpCount { get; set; }
            public int SignificantDnCount { get; set; }
            public List<string> Genes { get; set; }
            public string Info { get { return Category + "\nTotal Count: " + Count + "\nSignificant Count: " + SignificantCount + "\nSignificant Up Count: " + SignificantUpCount + "\nSignificant Down Count: " + SignificantDnCount; } }
        }
        /// <summary>
        /// Bar chart item for one cell type. UpPercent and DnPercent run from 0 to 100, Up and Down
        /// are gene counts stored as doubles, and the gene lists feed the key filters in the bar
        /// handlers.
        /// </summary>
        public class Sales
        {
            public string Category { get; set; }

            public double UpPercent { get; set; }
            public double DnPercent { get; set; }
            public double Up { get; set; }
            public double Down { get; set; }
            public List<string> UpGenes { get; set; }
            public List<string> DownGenes { get; set; }
        }
    }
}

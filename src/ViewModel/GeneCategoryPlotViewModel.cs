/*
 * Builds the chart data for three gene-category plots from the current report's table, and turns
 * chart clicks back into report filters. The constructor runs the same steps three times, for the
 * QuickGos groups, the CellType groups and the HVG groups. Each time it stamps each row with a
 * 1-based ID and selects up rows and down rows by their fold-change columns against FoldValue. It
 * then intersects each group's gene list with those row keys, giving one Sales item for the bar
 * chart and one Model item for the pie chart per group, and the largest bar percent sets that
 * plot's Y axis maximum. The selection handlers read the clicked item back and hand its category
 * and gene keys to the report.
 */
using Syncfusion.UI.Xaml.Charts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Syncfusion.Windows.Shared;
using System.Diagnostics;

namespace ExcelAddIn1.ViewModel
{
    /// <summary>
    /// Of its public properties, only the three Y maximums raise change notices through
    /// NotificationObject. The collections and Data lists are assigned and filled during
    /// construction, before any view reads them.
    /// </summary>
    public class GeneCategoryPlotViewModel : NotificationObject
    {
        /// <summary>
        /// Pie-chart items for the QuickGos groups, one Model per group in group order;
        /// PieChart_Selected casts clicked segments back to Model.
        /// </summary>
        public IList<Model> Data { get; set; }
        /// <summary>
        /// Bar-chart items for the same groups; each Sales carries both the up and the down bar,
        /// read by BarChart_UpSelected and BarChart_DownSelected.
        /// </summary>
        public ObservableCollection<Sales> SalesCollection { get; set; }

        /// <summary>
        /// The same pie and bar pair for the CellType groups, read back by the handlers whose names
        /// end in 2.
        /// </summary>
        public IList<Model_CT> Data_CT { get; set; }
        public ObservableCollection<Sales_CT> SalesCollection_CT { get; set; }

        /// <summary>
        /// The same pie and bar pair for the HVG groups, read back by the handlers whose names end
        /// in 3.
        /// </summary>
        public IList<Model_HVG> Data_HVG { get; set; }
        public ObservableCollection<Sales_HVG> SalesCollection_HVG { get; set; }

        /// <summary>
        /// These start at 0, which is what a view sees for any plot whose part of the constructor
        /// never reached its YMaximum assignment.
        /// </summary>
        private float yMaximum = 0;
        private float yMaximum_CT = 0;
        private float yMaximum_HVG = 0;

        /// <summary>
        /// Upper bound for the first plot's Y axis, set once by the constructor to the rounded
        /// largest up or down percent plus 5.
        /// </summary>
        public float YMaximum
        {
            get
            {
                return this.yMaximum;
            }
            set
            {
                // The notice is raised on every assignment, even when the value is the same.
                this.yMaximum = value;
                RaisePropertyChanged("YMaximum");
            }
        }

        public float YMaximum_CT
        {
            get
            {
                return this.yMaximum_CT;
            }
            set
            {
                this.yMaximum_CT = value;
                RaisePropertyChanged("YMaximum_CT");
            }
        }

        public float YMaximum_HVG
        {
            get
            {
                return this.yMaximum_HVG;
            }
            set
            {
                this.yMaximum_HVG = value;
                RaisePropertyChanged("YMaximum_HVG");
            }
        }

        /// <summary>
        /// Takes no arguments. The output depends only on CurrentReport: its table, its UserInfo
        /// (FindIDS, FoldValue, FilterSamples) and its QuickGos, CellType and HVG group lists. The
        /// three sections run in order inside one try, and the empty catch ends construction at the
        /// first exception.
        /// </summary>
        public GeneCategoryPlotViewModel()
        {
            //Gene Category Plot
            try
            {
                //Initialize
                this.SalesCollection = null;
                // Setting everything to null first means that if one section throws, the later
                // sections' sources stay null rather than empty. The failing section keeps the
                // items it had already added.
                this.SalesCollection_CT = null;
                this.SalesCollection_HVG = null;
                this.Data = null;
                this.Data_CT = null;
                this.Data_HVG = null;

                //GCP
                this.SalesCollection = new ObservableCollection<Sales>();
                this.Data = new List<Model>();
                var report = Globals.ExDEGAAddIn.CurrentReport;
                var dt_full = report.GetDataTable();
                var ids = new List<string>();
                int i = 1;
                // ids holds each row's 1-based position as a string ("1", "2", ...), the gene's ID
                // as FindIDS holds it, so the loop below needs the row count unchanged between the
                // two passes.
                foreach (DataRow dr in dt_full.Rows)
                {
                    ids.Add(i.ToString());
                    i = i + 1;
                }

                // The removal takes the last column, which is the ID column only when it was the
                // last one added, as the Add below leaves it. If another column is last, ID stays,
                // Add throws for the duplicate name, and the catch ends construction.
                if (dt_full.Columns.Contains("ID"))
                {
                    dt_full.Columns.RemoveAt(dt_full.Columns.Count - 1);
                }

                // A column added by name alone has string type, so IDs are stored as "1", "2" and
                // so on, the same form as the ids list.
                dt_full.Columns.Add("ID");

                // Index k runs over the rows in table order, and ids has exactly one entry per row
                // from the first pass.
                for (int k = 0; k < dt_full.Rows.Count; k++)
                {
                    dt_full.Rows[k]["ID"] = ids[k];
                }

                // The found rows, none when no row's ID is in FindIDS (no search run yet), where
                // CopyToDataTable would throw and end the constructor in its catch.
                var foundRows = dt_full.AsEnumerable().Where(r => report.UserInfo.FindIDS.Contains(r["ID"])).ToArray();
                // With FoldValue 2, an up row needs every filter sample's fold change above 2, and
                // a down row needs every one below 0.5.
                var foldUp = report.UserInfo.FoldValue;
                var foldDown = 1.0f / report.UserInfo.FoldValue;
                List<string> keys_down = null;
                List<string> keys_up = null;

                string query = string.Empty;
                // Builds a filter such as ([A_FC] > 2) AND ([B_FC] > 2), with one clause per
                // filter sample. The brackets let names with spaces act as column names.
                // InvariantCulture keeps the decimal point a period, so 1.5 does not become 1,5 in
                // the expression.
                foreach (string name in report.UserInfo.FilterSamples)
                {
                    if (!string.IsNullOrEmpty(query))
                    {
                        query = query + " AND ";
                    }
                    query = query + "([" + name + "_FC] > " + foldUp.ToString(CultureInfo.InvariantCulture) + ")";
                }
                // With no filter samples the query stays empty and Select returns every row, so
                // every row lands in both the up keys and the down keys. A sample with no matching
                // _FC column makes Select throw, which ends in the catch.
                var rows = dt_full.Select(query);
                var list_up = new List<string>();
                foreach (DataRow r in rows)
                {
                    // Each key is the string form of DataRow's non-public ObjectID field, read
                    // through reflection. If the running framework's DataRow has no such field,
                    // GetField returns null, the next call throws, and the catch ends
                    // construction.
                    FieldInfo f = typeof(DataRow).GetField("ObjectID", BindingFlags.NonPublic | BindingFlags.Instance);
                    list_up.Add(f.GetValue(r).ToString());
                }
                // Groups are matched against these keys by string equality in Intersect, so the
                // group gene lists must hold the same key strings for any gene to count.
                keys_up = list_up;

                query = string.Empty;
                foreach (string name in report.UserInfo.FilterSamples)
                {
                    if (!string.IsNullOrEmpty(query))
                    {
                        query = query + " AND ";
                    }
                    query = query + "([" + name + "_FC] < " + foldDown.ToString(CultureInfo.InvariantCulture) + ")";
                }
                // Down rows use the same clause layout, with < and the reciprocal fold in every
                // clause.
                rows = dt_full.Select(query);
                keys_down = rows.AsEnumerable().Select(r => r.Field<string>(report.PrimaryKey)).ToList();
                var list_down = new List<string>();
                foreach (DataRow r in rows)
                {
                    FieldInfo f = typeof(DataRow).GetField("ObjectID", BindingFlags.NonPublic | BindingFlags.Instance);
                    list_down.Add(f.GetValue(r).ToString());
                }
                keys_down = list_down;

                List<string> genes = null;
                List<string> genes_up = null;
                List<string> genes_down = null;
                List<string> groupGenes = null;
                // Tracks the largest up or down percent over all groups, used for the Y axis
                // bound.
                float max = 0;
                // Produces one Sales and one Model per group name, in QuickGos order, so the bar
                // and pie charts list the groups in the same order.
                foreach (var groupName in report.QuickGos)
                {
                    groupGenes = report.GetGeneListWithGeneGroup(groupName);
                    // Intersect and Union both remove duplicates, so a gene listed twice in a
                    // group counts once in the up and down lists. It still counts twice in
                    // groupGenes.Count, the divisor.
                    genes_up = groupGenes.Intersect(keys_up).ToList();
                    genes_down = groupGenes.Intersect(keys_down).ToList();
                    genes = genes_up.Union(genes_down).ToList();
                    // The cast to float comes before the division, so 6 of 40 gives 6 / 40 * 100 =
                    // 15 instead of integer 0. An empty group gives 0 / 0 = NaN, and Math.Max on
                    // floats returns NaN when either argument is NaN, so max and then YMaximum
                    // become NaN.
                    var up = (float)genes_up.Count() / groupGenes.Count() * 100;
                    var down = (float)genes_down.Count() / groupGenes.Count() * 100;
                    max = Math.Max(up, max);
                    max = Math.Max(down, max);
                    // Up and Down take the int counts into Sales' double properties. UpGenes and
                    // DownGenes are the same list objects the bar handlers later pass to
                    // FilterWithKey.
                    this.SalesCollection.Add(new Sales { Category = groupName, UpPercent = up, DnPercent = down, Up = genes_up.Count, Down = genes_down.Count, UpGenes = genes_up, DownGenes = genes_down });
                    // This percent is a 0 to 1 fraction, unlike the 0 to 100 bar percents: 6 up
                    // plus 2 down of 40 gives 0.2. It adds the two counts, whereas
                    // SignificantCount is the size of their union; the two differ only when a key
                    // is in both lists, as happens with an empty filter.
                    var percent = ((float)genes_up.Count() + genes_down.Count()) / groupGenes.Count();
                    this.Data.Add(new Model { Category = groupName, Percent = percent, Count = groupGenes.Count, SignificantCount = genes.Count, SignificantUpCount = genes_up.Count, SignificantDnCount = genes_down.Count, Genes = genes });
                }

                // Math.Round rounds halves to even on the widened value, so 37.6 gives 38 + 5 = 43
                // and 12.5 gives 12 + 5 = 17. The extra 5 leaves room above the tallest bar.
                this.YMaximum = (float)Math.Round(max) + 5;
                /*=====================================================================================================*/
                //Cell type GCP

                this.SalesCollection_CT = new ObservableCollection<Sales_CT>();
                this.Data_CT = new List<Model_CT>();
                // The cell type section repeats the steps above on a fresh GetDataTable call. It
                // differs only in taking groups from report.CellType, gene lists from
                // GetGeneListWithGeneGroup2, and writing to the _CT members.
                var report_CT = Globals.ExDEGAAddIn.CurrentReport;
                var dt_full_CT = report_CT.GetDataTable();
                var ids_CT = new List<string>();
                i = 1;
                foreach (DataRow dr in dt_full_CT.Rows)
                {
                    ids_CT.Add(i.ToString());
                    i = i + 1;
                }

                // The same last-column rule as in the first section applies here.
                if (dt_full_CT.Columns.Contains("ID"))
                {
                    dt_full_CT.Columns.RemoveAt(dt_full_CT.Columns.Count - 1);
                }

                dt_full_CT.Columns.Add("ID");

                for (int k = 0; k < dt_full_CT.Rows.Count; k++)
                {
                    dt_full_CT.Rows[k]["ID"] = ids_CT[k];
                }

                var foundRows_CT = dt_full_CT.AsEnumerable().Where(r => report.UserInfo.FindIDS.Contains(r["ID"])).ToArray();
                var foldUp_CT = report_CT.UserInfo.FoldValue;
                var foldDown_CT = 1.0f / report_CT.UserInfo.FoldValue;
                List<string> keys_down_CT = null;
                List<string> keys_up_CT = null;

                string query_CT = string.Empty;
                foreach (string name in report_CT.UserInfo.FilterSamples)
                {
                    if (!string.IsNullOrEmpty(query_CT))
                    {
                        query_CT = query_CT + " AND ";
                    }
                    query_CT = query_CT + "([" + name + "_FC] > " + foldUp_CT.ToString(CultureInfo.InvariantCulture) + ")";
                }
                // The same empty-query and missing-column behaviour as in the first section holds
                // for both cell type selects.
                var rows_CT = dt_full_CT.Select(query_CT);
                var list_up_CT = new List<string>();
                foreach (DataRow r in rows_CT)
                {
                    FieldInfo f = typeof(DataRow).GetField("ObjectID", BindingFlags.NonPublic | BindingFlags.Instance);
                    list_up_CT.Add(f.GetValue(r).ToString());
                }
                keys_up_CT = list_up_CT;

                query_CT = string.Empty;
                foreach (string name in report_CT.UserInfo.FilterSamples)
                {
                    if (!string.IsNullOrEmpty(query_CT))
                    {
                        query_CT = query_CT + " AND ";
                    }
                    query_CT = query_CT + "([" + name + "_FC] < " + foldDown_CT.ToString(CultureInfo.InvariantCulture) + ")";
                }
                rows_CT = dt_full_CT.Select(query_CT);
                keys_down_CT = rows_CT.AsEnumerable().Select(r => r.Field<string>(report_CT.PrimaryKey)).ToList();
                var list_down_CT = new List<string>();
                foreach (DataRow r in rows_CT)
                {
                    FieldInfo f = typeof(DataRow).GetField("ObjectID", BindingFlags.NonPublic | BindingFlags.Instance);
                    list_down_CT.Add(f.GetValue(r).ToString());
                }
                keys_down_CT = list_down_CT;

                List<string> genes_CT = null;
                List<string> genes_up_CT = null;
                List<string> genes_down_CT = null;
                List<string> groupGenes_CT = null;
                float max_CT = 0;
                // The cell type groups come from report.CellType; their order sets the order of
                // the _CT chart items.
                foreach (var groupName_CT in report.CellType)
                {
                    groupGenes_CT = report_CT.GetGeneListWithGeneGroup2(groupName_CT);
                    genes_up_CT = groupGenes_CT.Intersect(keys_up_CT).ToList();
                    genes_down_CT = groupGenes_CT.Intersect(keys_down_CT).ToList();
                    genes_CT = genes_up_CT.Union(genes_down_CT).ToList();
                    // Uses the same percent arithmetic and the same NaN outcome for an empty group
                    // as the first section.
                    var up_CT = (float)genes_up_CT.Count() / groupGenes_CT.Count() * 100;
                    var down_CT = (float)genes_down_CT.Count() / groupGenes_CT.Count() * 100;
                    max_CT = Math.Max(up_CT, max_CT);
                    max_CT = Math.Max(down_CT, max_CT);
                    this.SalesCollection_CT.Add(new Sales_CT { Category_CT = groupName_CT, UpPercent_CT = up_CT, DnPercent_CT = down_CT, Up_CT = genes_up_CT.Count, Down_CT = genes_down_CT.Count, UpGenes_CT = genes_up_CT, DownGenes_CT = genes_down_CT });
                    var percent_CT = ((float)genes_up_CT.Count() + genes_down_CT.Count()) / groupGenes_CT.Count();
                    this.Data_CT.Add(new Model_CT { Category_CT = groupName_CT, Percent_CT = percent_CT, Count_CT = groupGenes_CT.Count, SignificantCount_CT = genes_CT.Count, SignificantUpCount_CT = genes_up_CT.Count, SignificantDnCount_CT = genes_down_CT.Count, Genes_CT = genes_CT });
                }

                // Runs only if the first section and all of this one completed without an
                // exception.
                this.YMaximum_CT = (float)Math.Round(max_CT) + 5;
                /*=====================================================================================================*/
                //HVG GCP

                this.SalesCollection_HVG = new ObservableCollection<Sales_HVG>();
                this.Data_HVG = new List<Model_HVG>();
                // The HVG section repeats the steps again. It takes groups from report.HVG and
                // gene lists from GetGeneListWithGeneGroup3, and writes to the _HVG members.
                var report_HVG = Globals.ExDEGAAddIn.CurrentReport;
                var dt_full_HVG = report_HVG.GetDataTable();
                var ids_HVG = new List<string>();
                i = 1;
                foreach (DataRow dr in dt_full_HVG.Rows)
                {
                    ids_HVG.Add(i.ToString());
                    i = i + 1;
                }

                // The same last-column rule as in the first section applies here.
                if (dt_full_HVG.Columns.Contains("ID"))
                {
                    dt_full_HVG.Columns.RemoveAt(dt_full_HVG.Columns.Count - 1);
                }

                dt_full_HVG.Columns.Add("ID");

                for (int k = 0; k < dt_full_HVG.Rows.Count; k++)
                {
                    dt_full_HVG.Rows[k]["ID"] = ids_HVG[k];
                }

                var foundRows_HVG = dt_full_HVG.AsEnumerable().Where(r => report.UserInfo.FindIDS.Contains(r["ID"])).ToArray();
                var foldUp_HVG = report_HVG.UserInfo.FoldValue;
                var foldDown_HVG = 1.0f / report_HVG.UserInfo.FoldValue;
                List<string> keys_down_HVG = null;
                List<string> keys_up_HVG = null;

                string query_HVG = string.Empty;
                foreach (string name in report_HVG.UserInfo.FilterSamples)
                {
                    if (!string.IsNullOrEmpty(query_HVG))
                    {
                        query_HVG = query_HVG + " AND ";
                    }
                    query_HVG = query_HVG + "([" + name + "_FC] > " + foldUp_HVG.ToString(CultureInfo.InvariantCulture) + ")";
                }
                var rows_HVG = dt_full_HVG.Select(query_HVG);
                var list_up_HVG = new List<string>();
                foreach (DataRow r in rows_HVG)
                {
                    FieldInfo f = typeof(DataRow).GetField("ObjectID", BindingFlags.NonPublic | BindingFlags.Instance);
                    list_up_HVG.Add(f.GetValue(r).ToString());
                }
                keys_up_HVG = list_up_HVG;

                query_HVG = string.Empty;
                foreach (string name in report_HVG.UserInfo.FilterSamples)
                {
                    if (!string.IsNullOrEmpty(query_HVG))
                    {
                        query_HVG = query_HVG + " AND ";
                    }
                    query_HVG = query_HVG + "([" + name + "_FC] < " + foldDown_HVG.ToString(CultureInfo.InvariantCulture) + ")";
                }
                rows_HVG = dt_full_HVG.Select(query_HVG);
                keys_down_HVG = rows_HVG.AsEnumerable().Select(r => r.Field<string>(report_HVG.PrimaryKey)).ToList();
                var list_down_HVG = new List<string>();
                foreach (DataRow r in rows_HVG)
                {
                    FieldInfo f = typeof(DataRow).GetField("ObjectID", BindingFlags.NonPublic | BindingFlags.Instance);
                    list_down_HVG.Add(f.GetValue(r).ToString());
                }
                keys_down_HVG = list_down_HVG;

                List<string> genes_HVG = null;
                List<string> genes_up_HVG = null;
                List<string> genes_down_HVG = null;
                List<string> groupGenes_HVG = null;
                float max_HVG = 0;
                // The HVG groups come from report.HVG; their order sets the order of the _HVG
                // chart items.
                foreach (var groupName_HVG in report.HVG)
                {
                    groupGenes_HVG = report_HVG.GetGeneListWithGeneGroup3(groupName_HVG);
                    genes_up_HVG = groupGenes_HVG.Intersect(keys_up_HVG).ToList();
                    genes_down_HVG = groupGenes_HVG.Intersect(keys_down_HVG).ToList();
                    genes_HVG = genes_up_HVG.Union(genes_down_HVG).ToList();
                    // Uses the same percent arithmetic and the same NaN outcome for an empty group
                    // as the first section.
                    var up_HVG = (float)genes_up_HVG.Count() / groupGenes_HVG.Count() * 100;
                    var down_HVG = (float)genes_down_HVG.Count() / groupGenes_HVG.Count() * 100;
                    max_HVG = Math.Max(up_HVG, max_HVG);
                    max_HVG = Math.Max(down_HVG, max_HVG);
                    this.SalesCollection_HVG.Add(new Sales_HVG { Category_HVG = groupName_HVG, UpPercent_HVG = up_HVG, DnPercent_HVG = down_HVG, Up_HVG = genes_up_HVG.Count, Down_HVG = genes_down_HVG.Count, UpGenes_HVG = genes_up_HVG, DownGenes_HVG = genes_down_HVG });
                    var percent_HVG = ((float)genes_up_HVG.Count() + genes_down_HVG.Count()) / groupGenes_HVG.Count();
                    this.Data_HVG.Add(new Model_HVG { Category_HVG = groupName_HVG, Percent_HVG = percent_HVG, Count_HVG = groupGenes_HVG.Count, SignificantCount_HVG = genes_HVG.Count, SignificantUpCount_HVG = genes_up_HVG.Count, SignificantDnCount_HVG = genes_down_HVG.Count, Genes_HVG = genes_HVG });
                }

                // Reached only when all three sections ran without an exception.
                this.YMaximum_HVG = (float)Math.Round(max_HVG) + 5;
            }
            catch (Exception)
            {

            }
        }


        /// <summary>
        /// Handles a click on the first pie chart. A segment whose Item is not a Model casts to
        /// null, and the call returns without touching the report. Otherwise it selects the group
        /// by category, then filters the report to the group's up and down keys together.
        /// </summary>
        internal void PieChart_Selected(ChartSegment selectedSegment)
        {
            var item = selectedSegment.Item as Model;
            if (item == null) { return; }
            // Debug.WriteLine output exists only in builds with DEBUG defined.
            Debug.WriteLine(item.Category);
            var report = Globals.ExDEGAAddIn.CurrentReport;
            report.UserInfo.GeneGroupViewModel.Select(item.Category);
            report.FilterWithKey(item.Genes.ToArray(), true);
        }

        /// <summary>
        /// Handles a click on a first-plot up bar. It selects the bar's category and filters the
        /// report to that group's up keys only.
        /// </summary>
        public void BarChart_UpSelected(ChartSegment selectedSegment)
        {
            var item = selectedSegment.Item as Sales;
            if (item == null) { return; }
            var report = Globals.ExDEGAAddIn.CurrentReport;
            report.UserInfo.GeneGroupViewModel.Select(item.Category);
            report.FilterWithKey(item.UpGenes.ToArray(), true);
        }

        /// <summary>
        /// Handles a click on a first-plot down bar. It selects the bar's category and filters the
        /// report to that group's down keys only.
        /// </summary>
        public void BarChart_DownSelected(ChartSegment selectedSegment)
        {
            var item = selectedSegment.Item as Sales;
            if (item == null) { return; }
            var report = Globals.ExDEGAAddIn.CurrentReport;
            report.UserInfo.GeneGroupViewModel.Select(item.Category);
            report.FilterWithKey(item.DownGenes.ToArray(), true);
        }

        /// <summary>
        /// Handles a click on the cell type pie chart. It selects the group through Select2 rather
        /// than Select, then filters to the group's combined up and down keys.
        /// </summary>
        internal void PieChart_Selected2(ChartSegment selectedSegment)
        {
            var item = selectedSegment.Item as Model_CT;
            if (item == null) { return; }
            Debug.WriteLine(item.Category_CT);
            var report = Globals.ExDEGAAddIn.CurrentReport;
            report.UserInfo.GeneGroupViewModel.Select2(item.Category_CT);
            report.FilterWithKey(item.Genes_CT.ToArray(), true);
        }

        /// <summary>
        /// Handles a click on a cell type up bar, with Select2 and the up keys.
        /// </summary>
        public void BarChart_UpSelected2(ChartSegment selectedSegment)
        {
            var item = selectedSegment.Item as Sales_CT;
            if (item == null) { return; }
            var report = Globals.ExDEGAAddIn.CurrentReport;
            report.UserInfo.GeneGroupViewModel.Select2(item.Category_CT);
            report.FilterWithKey(item.UpGenes_CT.ToArray(), true);
        }

        /// <summary>
        /// Handles a click on a cell type down bar, with Select2 and the down keys.
        /// </summary>
        public void BarChart_DownSelected2(ChartSegment selectedSegment)
        {
            var item = selectedSegment.Item as Sales_CT;
            if (item == null) { return; }
            var report = Globals.ExDEGAAddIn.CurrentReport;
            report.UserInfo.GeneGroupViewModel.Select2(item.Category_CT);
            report.FilterWithKey(item.DownGenes_CT.ToArray(), true);
        }

        /// <summary>
        /// Handles a click on the HVG pie chart. It selects the group through Select3, then filters
        /// to the group's combined up and down keys.
        /// </summary>
        internal void PieChart_Selected3(ChartSegment selectedSegment)
        {
            var item = selectedSegment.Item as Model_HVG;
            if (item == null) { return; }
            Debug.WriteLine(item.Category_HVG);
            var report = Globals.ExDEGAAddIn.CurrentReport;
            report.UserInfo.GeneGroupViewModel.Select3(item.Category_HVG);
            report.FilterWithKey(item.Genes_HVG.ToArray(), true);
        }

        /// <summary>
        /// Handles a click on an HVG up bar, with Select3 and the up keys.
        /// </summary>
        public void BarChart_UpSelected3(ChartSegment selectedSegment)
        {
            var item = selectedSegment.Item as Sales_HVG;
            if (item == null) { return; }
            var report = Globals.ExDEGAAddIn.CurrentReport;
            report.UserInfo.GeneGroupViewModel.Select3(item.Category_HVG);
            report.FilterWithKey(item.UpGenes_HVG.ToArray(), true);
        }

        /// <summary>
        /// Handles a click on an HVG down bar, with Select3 and the down keys.
        /// </summary>
        public void BarChart_DownSelected3(ChartSegment selectedSegment)
        {
            var item = selectedSegment.Item as Sales_HVG;
            if (item == null) { return; }
            var report = Globals.ExDEGAAddIn.CurrentReport;
            report.UserInfo.GeneGroupViewModel.Select3(item.Category_HVG);
            report.FilterWithKey(item.DownGenes_HVG.ToArray(), true);
        }

        /// <summary>
        /// One pie slice per group. Percent is the 0 to 1 fraction of the group's genes that
        /// matched, Count is the size of the group list, and Genes is the union of the up and down
        /// keys.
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

            /// <summary>
            /// Gives a multi-line label with five lines. For example, "Kinase", then "Total Count:
            /// 40", "Significant Count: 8", "Significant Up Count: 6" and "Significant Down Count:
            /// 2".
            /// </summary>
            public string Info
            {
                get
                {
                    return Category + "\nTotal Count: " + Count.ToString() + "\nSignificant Count: " + SignificantCount.ToString() + "\nSignificant Up Count: " + SignificantUpCount + "\nSignificant Down Count: " + SignificantDnCount;
                }
            }
        }

        /// <summary>
        /// The cell type form of Model, filled by the same arithmetic; its Info_CT label has the
        /// same five lines.
        /// </summary>
        public class Model_CT
        {
            public string Category_CT { get; set; }
            public float Percent_CT { get; set; }
            public int Count_CT { get; set; }
            public int SignificantCount_CT { get; set; }
            public int SignificantUpCount_CT { get; set; }
            public int SignificantDnCount_CT { get; set; }
            public List<string> Genes_CT { get; set; }

            public string Info_CT
            {
                get
                {
                    return Category_CT + "\nTotal Count: " + Count_CT.ToString() + "\nSignificant Count: " + SignificantCount_CT.ToString() + "\nSignificant Up Count: " + SignificantUpCount_CT + "\nSignificant Down Count: " + SignificantDnCount_CT;
                }
            }
        }

        /// <summary>
        /// The HVG form of Model, filled by the same arithmetic; its Info_HVG label has the same
        /// five lines.
        /// </summary>
        public class Model_HVG
        {
            public string Category_HVG { get; set; }
            public float Percent_HVG { get; set; }
            public int Count_HVG { get; set; }
            public int SignificantCount_HVG { get; set; }
            public int SignificantUpCount_HVG { get; set; }
            public int SignificantDnCount_HVG { get; set; }
            public List<string> Genes_HVG { get; set; }

            public string Info_HVG
            {
                get
                {
                    return Category_HVG + "\nTotal Count: " + Count_HVG.ToString() + "\nSignificant Count: " + SignificantCount_HVG.ToString() + "\nSignificant Up Count: " + SignificantUpCount_HVG + "\nSignificant Down Count: " + SignificantDnCount_HVG;
                }
            }
        }

        /// <summary>
        /// One bar pair per group. UpPercent and DnPercent run from 0 to 100, and Up and Down hold
        /// whole counts in doubles. The gene lists are what the bar handlers filter on.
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

        /// <summary>
        /// The cell type form of Sales, read by BarChart_UpSelected2 and BarChart_DownSelected2.
        /// </summary>
        public class Sales_CT
        {
            public string Category_CT { get; set; }
            public double UpPercent_CT { get; set; }
            public double DnPercent_CT { get; set; }
            public double Up_CT { get; set; }
            public double Down_CT { get; set; }
            public List<string> UpGenes_CT { get; set; }
            public List<string> DownGenes_CT { get; set; }
        }

        /// <summary>
        /// The HVG form of Sales, read by BarChart_UpSelected3 and BarChart_DownSelected3.
        /// </summary>
        public class Sales_HVG
        {
            public string Category_HVG { get; set; }
            public double UpPercent_HVG { get; set; }
            public double DnPercent_HVG { get; set; }
            public double Up_HVG { get; set; }
            public double Down_HVG { get; set; }
            public List<string> UpGenes_HVG { get; set; }
            public List<string> DownGenes_HVG { get; set; }
        }
    }
}

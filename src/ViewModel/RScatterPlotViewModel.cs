/*
 * Prepares a scatter plot of one comparison: control against sample normalized log2 read counts,
 * split into up, down and other points by a fold-change threshold. The constructor offers six
 * colour names in two lists and the report's comparisons as CompareEntry items. CompareName must
 * be set before GetData or Update runs. Update reads the two value columns through GetData,
 * replaces the three point collections, then raises their notifications.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows.Data;

namespace ExcelAddIn1.ViewModel
{
    public class RScatterPlotViewModel : Syncfusion.Windows.Shared.NotificationObject
    {
        public string Title { get; set; }

        private Uri webAddress = null;
        private Stream docStream;
        private bool start_worker = false;
        /// <summary>
        /// The worker handlers below detach themselves and reset start_worker when they run.
        /// </summary>
        private readonly BackgroundWorker worker = new BackgroundWorker();

        public Stream DocumentStream
        {
            get { return docStream; }
            set
            {
                this.docStream = value;
                RaisePropertyChanged("DocumentStream");
            }
        }

        public Uri WebAddress
        {
            get { return this.webAddress; }
            set
            {
                this.webAddress = value;
                RaisePropertyChanged("WebAddress");
            }
        }

        readonly private CollectionView compareEntries;
        public CollectionView CompareEntries { get { return compareEntries; } }

        public String CompareName { get; set; }

        /// <summary>
        /// Abs(foldchange) &gt;= FoldValue
        /// </summary>
        public float FoldValue { get; set; } = 2;

        readonly private CollectionView colorList;
        readonly private CollectionView colorList2; 
        public CollectionView ColorList { get { return colorList; } }
        public CollectionView ColorList2 { get { return colorList2; } }

        /// <summary>
        /// up color:
        /// </summary>
        public String UpColor { get; set; } = "Red";

        /// <summary>
        /// down color
        /// </summary>
        public String DownColor { get; set; } = "Blue";

        public bool Updateable { get; set; } = true;

        public ObservableCollection<ScatterModel> UpPoints { get; set; }
        public ObservableCollection<ScatterModel> DnPoints { get; set; }
        public ObservableCollection<ScatterModel> OtherPoints { get; set; }

        public RScatterPlotViewModel()
        {
            string[] colors = { "Red", "Orange", "Green", "Blue", "Purple", "Black" };
            // Both views wrap the same array, but each keeps its own current item, so the up and
            // down colours can be picked separately.
            colorList = new CollectionView(colors);
            colorList2 = new CollectionView(colors);
            // With no current report, the exception is swallowed and CompareEntries stays null.
            try
            {
                BaseReport report = Globals.ExDEGAAddIn.CurrentReport;
                IList<CompareEntry> comparelist = new List<CompareEntry>();
                foreach (string compare in report.Compares)
                {
                    // CompareEntry's ToString returns Name, so each entry shows as its comparison
                    // name.
                    comparelist.Add(new CompareEntry(compare));
                }
                compareEntries = new CollectionView(comparelist);
            }
            catch(Exception)
            {

            }
        }

        /// <summary>
        /// Maps CompareName to its control and external sample names and finds each one's
        /// normalized log2 read-count header. It then copies the report's whole table into a
        /// four-column table named Selected.
        /// </summary>
        public DataTable GetData()
        {

            BaseReport report = Globals.ExDEGAAddIn.CurrentReport;
            string control = report.GetControlName(CompareName);
            string external = report.GetExternalName(CompareName);

            string controlHeader = report.GetHeaderName(control, BaseReport.HEADERTYPE.NormalizedRC_Log2);
            string sampleHeader = report.GetHeaderName(external, BaseReport.HEADERTYPE.NormalizedRC_Log2);

            
            DataView source = new DataView(report.GetDataTable());
            // ToTable fails if ID, Gene Symbol or either value header is missing from the report's
            // table.
            DataTable selected = source.ToTable("Selected", false, "ID", "Gene Symbol", controlHeader, sampleHeader);

            // Renaming the value columns to Control and Sample gives Update fixed names to read,
            // whatever the comparison.
            selected.Columns[controlHeader].ColumnName = "Control";
            selected.Columns[sampleHeader].ColumnName = "Sample";

            return selected;
        }


        public class CompareEntry
        {
            public string Name { get; set; }

            public CompareEntry(string name)
            {
                Name = name;
            }

            public override string ToString() { return Name; }
        }

        /// <summary>
        /// Splits the genes of GetData into up (Sample - Control &gt;= log2 FoldValue), down (&lt;= -log2
        /// FoldValue) and the rest, and shows them with the chosen colours.
        /// </summary>
        internal void Update()
        {
            DataTable data = GetData();
            // fold is the threshold in log2 units. FoldValue 2 gives 1, so a gene with Control 3
            // and Sample 4.5 (a difference of 1.5) goes up, a difference of -1.2 goes down, and
            // 0.5 stays in other. FoldValue 1 gives 0, so every numeric difference lands in up or
            // down.
            double fold = Math.Log(FoldValue, 2);
            // New collections rather than cleared ones, so the notifications raised at the end
            // make listeners switch to the new sets.
            UpPoints = new ObservableCollection<ScatterModel>();
            DnPoints = new ObservableCollection<ScatterModel>();
            OtherPoints = new ObservableCollection<ScatterModel>();
            foreach (DataRow row in data.Rows)
            {
                var point = new ScatterModel { XValue = Convert.ToDouble(row["Control"]), YValue = Convert.ToDouble(row["Sample"]) };
                double log2fc = point.YValue - point.XValue;
                (log2fc >= fold ? UpPoints : log2fc <= -fold ? DnPoints : OtherPoints).Add(point);
            }
            Title = CompareName;
            // Title, UpColor and DownColor have plain setters, so they are announced here together
            // with the points.
            foreach (string name in new[] { "UpPoints", "DnPoints", "OtherPoints", "Title", "UpColor", "DownColor" })
                RaisePropertyChanged(name);
        }

        /// <summary>
        /// Detaches itself so a later run doesn't call it again unless it is re-attached, and marks
        /// the worker as no longer started.
        /// </summary>
        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            worker.RunWorkerCompleted -= Worker_RunWorkerCompleted;

            start_worker = false;
        }

        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            worker.DoWork -= Worker_DoWork; ;

        }
    }
}

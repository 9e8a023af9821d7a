/*
 * Builds the bindable data for a WPF volcano plot from the Excel add-in's current report. The
 * constructor lists every compare with its control and test names. Update or Update2 then reads
 * the report DataTable for SelectedValue and sorts its rows into up, down and other scatter series
 * using FoldValue and pValue, sets a symmetric X range, a padded Y range and three threshold
 * lines, and raises change notifications. SelectedValue, FoldValue and pValue are shared inputs
 * that these methods read directly, so they must hold the wanted values before an update runs.
 * Selected and SelectedSegment each label one row on an SfChart: the first finds the row by its
 * 1-based position, the second by the clicked point's coordinates, and both size the draggable
 * annotation by converting fixed pixel offsets into axis units.
 */
#define DEBUG

using Syncfusion.UI.Xaml.Charts;
using Syncfusion.Windows.Shared;
using System.Collections.Generic;
using Accord.Statistics.Testing;
using System.Windows;
using System.Collections.ObjectModel;
using System.Collections;
using System;
using System.Data;
using System.Linq;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Data;
using ExcelAddIn1.Common;
using ExcelAddIn1.ViewModel;
using System.Reflection;

namespace ExcelAddIn1.ViewModel
{
    /// <summary>
    /// Only properties with explicit setters raise change notifications; SelectedValue, FoldValue,
    /// the six series collections and GeneSelectList are auto-properties, which is why the update
    /// methods raise the series names by hand after replacing them.
    /// </summary>
    public class VolcanoPlotViewModel : NotificationObject
    {
        /// <summary>
        /// These three are assigned only inside the constructor's try block, so all three stay null
        /// if reading the current report throws there.
        /// </summary>
        private readonly CollectionView compareEntries;
        private readonly CollectionView control;
        private readonly CollectionView test;

        /// <summary>
        /// Set to true at the end of Update and Update2 and never set back to false in this class,
        /// so a bound view can only learn from it that the plot has been filled at least once.
        /// </summary>
        public bool IsUpdated { 
            get 
            {
                return isUpdated;
            }
            
            set 
            { 
                isUpdated = value;
                RaisePropertyChanged("IsUpdated");
            } 
        }
        bool isUpdated = false;

        public CollectionView CompareEntries => compareEntries;
        public CollectionView Control => control;
        public CollectionView Test => test;
        /// <summary>
        /// The compare name the update and selection methods use as a column prefix: compare "X"
        /// gives the columns "X_FC_Log2" and "X_PV". Setting it raises no notification.
        /// </summary>
        public string SelectedValue { get; set; }

        /// <summary>
        /// Linear fold threshold that the update methods convert with log2. The default 2 puts the
        /// vertical lines at x = 1 and x = -1, and 1 puts both at 0.
        /// </summary>
        public float FoldValue { get; set; } = 2;

        /// <summary>
        /// Significance cutoff; only rows with p strictly below it can become up or down points,
        /// and the horizontal threshold line sits at -log10 of it, about 1.30 for the default 0.05.
        /// </summary>
        private float pvalue = 0.05f;
        public float pValue { 
            get
            {
                return pvalue;
            }

            set
            {
                pvalue = value;
                RaisePropertyChanged("pValue");
            }
        }

        private ZoomEntry zoom;

        // ズーム
        public ZoomEntry Zoom
        {
            get { return zoom; }
            set
            {
                zoom = value;
                // The enum's underlying integer is read as a percentage, so a member valued 80
                // gives ScaleValue 0.8. Zoom itself raises no notification; only the ScaleValue
                // setter does.
                ScaleValue = 0.01f * (int)zoom;
            }
        }

        private float scaleValue = 1f;

        // ズーム倍率
        public float ScaleValue
        {
            get { return scaleValue; }
            set
            {
                scaleValue = value;
                RaisePropertyChanged("ScaleValue");
            }
        }

        private string title = "Sample / Control";

        // タイトル
        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                RaisePropertyChanged("Title");
            }
        }

        private string xAxisName = "log2 (Foldchange)";

        // X軸のタイトル
        public string XAxisName
        {
            get { return xAxisName; }
            set
            {
                xAxisName = value;
                RaisePropertyChanged("XAxisName");
            }
        }

        private float xMinimum = 0;

        // X軸の最小値
        public float XMinimum
        {
            get { return xMinimum; }
            set
            {
                xMinimum = value;
                RaisePropertyChanged("XMinimum");
            }
        }

        private float xMaximum = 0;

        // X軸の最大値
        public float XMaximum
        {
            get { return xMaximum; }
            set
            {
                xMaximum = value;
                RaisePropertyChanged("XMaximum");
            }
        }

        private string yAxisName = "-log10 (pValue)";

        // Y軸のタイトル
        public string YAxisName
        {
            get { return yAxisName; }
            set
            {
                yAxisName = value;
                RaisePropertyChanged("YAxisName");
            }
        }

        private float yMinimum = 0;

        // Y軸の最小値
        public float YMinimum
        {
            get { return yMinimum; }
            set
            {
                yMinimum = value;
                RaisePropertyChanged("YMinimum");
            }
        }

        private float yMaximum = 0;

        // Y軸の最大値
        public float YMaximum
        {
            get { return yMaximum; }
            set
            {
                yMaximum = value;
                RaisePropertyChanged("YMaximum");
            }
        }

        /// <summary>
        /// Null until an update runs. Each update replaces these collections rather than clearing
        /// them, so bound series see new data only through the explicit notifications raised at the
        /// end of Update and Update2.
        /// </summary>
        public ObservableCollection<ScatterModel> UpPoints { get; set; }
        public ObservableCollection<ScatterModel> DnPoints { get; set; }
        public ObservableCollection<ScatterModel> OtherPoints { get; set; }
        /// <summary>
        /// Each line holds two points: DataLine1 is the horizontal p cutoff, DataLine2 the vertical
        /// line at +log2(FoldValue), DataLine3 the one at -log2(FoldValue).
        /// </summary>
        public ObservableCollection<LineModel> DataLine1 { get; set; }
        public ObservableCollection<LineModel> DataLine2 { get; set; }
        public ObservableCollection<LineModel> DataLine3 { get; set; }

        /// <summary>
        /// The three entry classes differ only in type; ToString returns Name so the CollectionView
        /// items show as plain text.
        /// </summary>
        public class CompareEntry
        {
            public CompareEntry(string name)
            {
                Name = name;
            }

            public string Name { get; set; }

            public override string ToString() => Name;
        }

        public class ControlEntry
        {
            public ControlEntry(string name)
            {
                Name = name;
            }

            public string Name { get; set; }

            public override string ToString() => Name;
        }

        public class TestEntry
        {
            public TestEntry(string name)
            {
                Name = name;
            }

            public string Name { get; set; }

            public override string ToString() => Name;
        }

        /// <summary>
        /// Builds three parallel lists with one entry per compare in report order, so the same
        /// index in CompareEntries, Control and Test refers to one compare. A control shared by
        /// several compares therefore appears once per compare. If anything throws, the views stay
        /// null, but the constructor still completes and sets Zoom.
        /// </summary>
        public VolcanoPlotViewModel()
        {
            try
            {
                BaseReport report = Globals.ExDEGAAddIn.CurrentReport;
                IList<CompareEntry> compareList = new List<CompareEntry>();
                IList<ControlEntry> controlList = new List<ControlEntry>();
                IList<TestEntry> testList = new List<TestEntry>();
                foreach (var compareName in report.Compares)
                {
                    compareList.Add(new CompareEntry(compareName));
                    // A compare is "test / control": "T1 / C" gives control "C" and test "T1".
                    string controlName = report.GetControlName(compareName);
                    controlList.Add(new ControlEntry(controlName));
                    testList.Add(new TestEntry(report.GetExternalName(compareName)));
                }
                compareEntries = new CollectionView(compareList);
                control = new CollectionView(controlList);
                test = new CollectionView(testList);
            }
            catch (Exception)
            { }
            // Going through the Zoom setter also sets ScaleValue and raises its notification.
            Zoom = ZoomEntry.ZOOM80;
        }

        /// <summary>
        /// Rebuilds all plot data for SelectedValue from the report's stored _FC_Log2 and _PV
        /// columns. The table must have at least one row, since Min and Max on an empty list throw.
        /// The casts to double throw on a DBNull cell.
        /// </summary>
        public void Update()
        {
            BaseReport report = Globals.ExDEGAAddIn.CurrentReport;
            DataTable dt = report.GetDataTable();
            string compare = SelectedValue;
            string control_name = report.GetControlName(compare);
            string exp_name = report.GetExternalName(compare);
            // FoldValue 2 gives foldup 1 and folddn -1; FoldValue 4 gives 2 and -2.
            float foldup = (float)Math.Log(FoldValue, 2);
            float folddn = -(float)Math.Log(FoldValue, 2);
            Title = exp_name + " / " + control_name;
            List<double> Xlist = new List<double>();
            foreach (DataRow row in dt.Rows)
            {
                object val = row[compare + "_FC_Log2"];
                Xlist.Add((double)val);
            }

            // The raw extremes are set first, each raising a notification, and are then replaced
            // by the symmetric range below.
            XMinimum = (float)Xlist.Min();
            XMaximum = (float)Xlist.Max();

            // The X axis is made symmetric around 0: min -3 and max 1.5 give halfRange = 3 and a range of
            // -3 to 3.
            float halfRange = Math.Max(Math.Abs(XMinimum), Math.Abs(XMaximum));
            XMinimum = -halfRange;
            XMaximum = halfRange;

            List<double> Ylist = new List<double>();
            foreach (DataRow row in dt.Rows)
            {
                object val = row[compare + "_PV"];
                // -log10 turns small p-values into tall points: p 0.001 gives 3 and p 1 gives 0,
                // while p 0 gives positive infinity.
                Ylist.Add(-Math.Log10((double)val));
            }
            YMinimum = (float)Ylist.Min();
            // The +1 leaves one unit of headroom above the highest point: a top value of 3 gives
            // YMaximum 4.
            YMaximum = (float)Ylist.Max() + 1;

            string filter = "";
            // This is a DataTable.Select expression. Brackets allow the compare name inside the
            // column name, and InvariantCulture writes the thresholds with a dot, so 0.05 never
            // becomes 0,05 under a comma-decimal locale.
            filter = $"([{compare}_FC_Log2] >= {foldup.ToString(CultureInfo.InvariantCulture)})";
            filter += " AND ";
            filter += $"([{compare}_PV] < {pValue.ToString(CultureInfo.InvariantCulture)})";
            // Up points are rows whose fold change is at or above foldup and whose p-value is
            // strictly below the cutoff.
            DataRow[] result = dt.Select(filter);

            // Both lists come from the same result array in the same order, so index i of each
            // belongs to one row and pairs correctly in the loop.
            var list_x = result.AsEnumerable().Select(r => r.Field<double>(report.GetHeaderName(compare, BaseReport.HEADERTYPE.Foldchange_Log2))).ToList();
            var list_y = result.AsEnumerable().Select(r => -Math.Log10(r.Field<double>(report.GetHeaderName(compare, BaseReport.HEADERTYPE.pValue)))).ToList();
            UpPoints = new ObservableCollection<ScatterModel>();
            for(int i = 0;i < list_x.Count;i++) 
            {
                UpPoints.Add(new ScatterModel { XValue = list_x[i], YValue = list_y[i] });
            }

            // Down points mirror the up points: fold change at or below folddn with p below the
            // cutoff.
            filter = $"([{compare}_FC_Log2] <= {folddn.ToString(CultureInfo.InvariantCulture)})";
            filter += " AND ";
            filter += $"([{compare}_PV] < {pValue.ToString(CultureInfo.InvariantCulture)})";
            result = dt.Select(filter);

            list_x = result.AsEnumerable().Select(r => r.Field<double>(report.GetHeaderName(compare, BaseReport.HEADERTYPE.Foldchange_Log2))).ToList();
            list_y = result.AsEnumerable().Select(r => -Math.Log10(r.Field<double>(report.GetHeaderName(compare, BaseReport.HEADERTYPE.pValue)))).ToList();
            DnPoints = new ObservableCollection<ScatterModel>();
            for (int i = 0; i < list_x.Count; i++)
            {
                DnPoints.Add(new ScatterModel { XValue = list_x[i], YValue = list_y[i] });
            }

            // The next three queries all feed OtherPoints. It is created only here, and the two
            // later queries append to it.
            filter = $"([{compare}_FC_Log2] >= {foldup.ToString(CultureInfo.InvariantCulture)})";
            filter += " AND ";
            filter += $"([{compare}_PV] > {pValue.ToString(CultureInfo.InvariantCulture)})";
            result = dt.Select(filter);

            list_x = result.AsEnumerable().Select(r => r.Field<double>(report.GetHeaderName(compare, BaseReport.HEADERTYPE.Foldchange_Log2))).ToList();
            list_y = result.AsEnumerable().Select(r => -Math.Log10(r.Field<double>(report.GetHeaderName(compare, BaseReport.HEADERTYPE.pValue)))).ToList();
            OtherPoints = new ObservableCollection<ScatterModel>();
            for (int i = 0; i < list_x.Count; i++)
            {
                OtherPoints.Add(new ScatterModel { XValue = list_x[i], YValue = list_y[i] });
            }
            
            filter = $"([{compare}_FC_Log2] <= {folddn.ToString(CultureInfo.InvariantCulture)})";
            filter += " AND ";
            filter += $"([{compare}_PV] > {pValue.ToString(CultureInfo.InvariantCulture)})";
            result = dt.Select(filter);

            list_x = result.AsEnumerable().Select(r => r.Field<double>(report.GetHeaderName(compare, BaseReport.HEADERTYPE.Foldchange_Log2))).ToList();
            list_y = result.AsEnumerable().Select(r => -Math.Log10(r.Field<double>(report.GetHeaderName(compare, BaseReport.HEADERTYPE.pValue)))).ToList();
            for (int i = 0; i < list_x.Count; i++)
            {
                OtherPoints.Add(new ScatterModel { XValue = list_x[i], YValue = list_y[i] });
            }

            // Rows strictly between the two fold thresholds go to OtherPoints whatever their
            // p-value.
            filter = $"([{compare}_FC_Log2] < {foldup.ToString(CultureInfo.InvariantCulture)})";
            filter += " AND ";
            filter += $"([{compare}_FC_Log2] > {folddn.ToString(CultureInfo.InvariantCulture)})";
            result = dt.Select(filter);

            list_x = result.AsEnumerable().Select(r => r.Field<double>(report.GetHeaderName(compare, BaseReport.HEADERTYPE.Foldchange_Log2))).ToList();
            list_y = result.AsEnumerable().Select(r => -Math.Log10(r.Field<double>(report.GetHeaderName(compare, BaseReport.HEADERTYPE.pValue)))).ToList();
            for (int i = 0; i < list_x.Count; i++)
            {
                OtherPoints.Add(new ScatterModel { XValue = list_x[i], YValue = list_y[i] });
            }

            // The horizontal cutoff line spans the whole symmetric X range; with the default
            // pValue it runs at y ≈ 1.30.
            DataLine1 = new ObservableCollection<LineModel>();
            DataLine1.Add(new LineModel { X = XMinimum, Y = -Math.Log10(pValue) });
            DataLine1.Add(new LineModel { X = XMaximum, Y = -Math.Log10(pValue) });

            // The vertical fold lines span the full Y range set above, from the lowest plotted
            // height to the padded top.
            DataLine2 = new ObservableCollection<LineModel>();
            DataLine2.Add(new LineModel { X = foldup, Y = YMinimum });
            DataLine2.Add(new LineModel { X = foldup, Y = YMaximum });

            DataLine3 = new ObservableCollection<LineModel>();
            DataLine3.Add(new LineModel { X = folddn, Y = YMinimum });
            DataLine3.Add(new LineModel { X = folddn, Y = YMaximum });

            // Without these calls the bound charts would keep the previous collections, because
            // the series properties raise nothing when assigned.
            RaisePropertyChanged("UpPoints");
            RaisePropertyChanged("DnPoints");
            RaisePropertyChanged("OtherPoints");
            RaisePropertyChanged("DataLine1");
            RaisePropertyChanged("DataLine2");
            RaisePropertyChanged("DataLine3");

            // Set last, so a listener on IsUpdated sees every series and line already replaced.
            IsUpdated = true;
        }


        public double ToDouble(object val)
        {
            double d = 0;
            try
            {
                d = Convert.ToDouble(val);
            }
            catch { }
            return d;
        }

        /// <summary>
        /// Averages the given sample groups' _Avg_NRC_Log2 columns per row, sets the X range from
        /// the test minus control differences and runs a rank test per row; the plotted points
        /// and the Y range come from the report's FC and PV columns as in Update.
        /// </summary>
        public void Update2(List<string> control_v, List<string> test_v)
        {
            BaseReport report = Globals.ExDEGAAddIn.CurrentReport;
            DataTable dt = report.GetDataTable();

            DataColumnCollection columnCollection = dt.Columns;
            
            // 列名をデバッグ出力する
            foreach (DataColumn dc in columnCollection)
            {
                // This output stays in every build configuration, because the file defines DEBUG
                // at its top and Debug.WriteLine is conditional on that symbol.
                Debug.WriteLine(dc.ColumnName);
            }

            // Each sample name maps to its log2 average column, so sample "A" reads
            // "A_Avg_NRC_Log2".
            string[] srcColumns = new string[control_v.Count];
            for(int i = 0 ; i < control_v.Count ; i++) 
            {
                srcColumns[i] = control_v[i] + "_Avg_NRC_Log2";
            }
            // Control and test tables both come from the same DefaultView, so row i of each refers
            // to the same source row, and the later pairing of control[i] with test[i] relies on
            // that.
            DataTable control_dt = dt.DefaultView.ToTable(false, srcColumns);
            List<float> ave_control = new List<float>();
            List<float> control = new List<float>();
            foreach (DataRow r in control_dt.Rows)
            {
                ave_control = new List<float>();
                for (int i = 0 ; i < control_v.Count ;i++) 
                {

                    // Each cell goes through ToString and float.Parse, which uses the current
                    // culture; a DBNull cell becomes an empty string and makes the parse throw.
                    ave_control.Add(float.Parse(r[control_v[i] + "_Avg_NRC_Log2"].ToString()));
                }
                // The mean of the group's values for this row: control values 1.0 and 3.0 give
                // 2.0. Average throws on an empty list, so control_v needs at least one name.
                control.Add(ave_control.Average());
            }
            string[] testColumns = new string[test_v.Count];
            for (int i = 0; i < test_v.Count; i++)
            {
                testColumns[i] = test_v[i] + "_Avg_NRC_Log2";
            }
            DataTable test_dt = dt.DefaultView.ToTable(false, testColumns);
            List<float> ave_test = new List<float>();
            List<float> test = new List<float>();
            foreach (DataRow r in test_dt.Rows)
            {
                ave_test = new List<float>();
                for (int i = 0; i < test_v.Count; i++)
                {
                    ave_test.Add(float.Parse(r[test_v[i] + "_Avg_NRC_Log2"].ToString()));
                }
                // Same per-row mean for the test group; test_v likewise needs at least one name.
                test.Add(ave_test.Average());
            }

            List<float> FCs = new List<float>();
            for(int i = 0;i < test.Count ;i++) 
            {
                // The log2 fold change is the difference of the log2 averages: control 2.0 and
                // test 3.0 give 1.0.
                FCs.Add(test[i] - control[i]);
            }

            // From here the titles and thresholds follow Update; only the X range differs, because
            // it comes from the recomputed differences rather than the stored column.
            string compare = SelectedValue;
            string control_name = report.GetControlName(compare);
            string exp_name = report.GetExternalName(compare);
            float foldup = (float)Math.Log(FoldValue, 2);
            float folddn = -(float)Math.Log(FoldValue, 2);
            Title = exp_name + " / " + control_name;

            XMinimum = FCs.Min();
            // Min over floats returns NaN if any element is NaN, so one NaN row would otherwise
            // set the axis to NaN.
            if (float.IsNaN(FCs.Min()))
            {
                XMinimum = 0;
            }
            XMaximum = FCs.Max();

            // One extra unit each side: min -2 and max 1.5 give halfRange = 3 and a range of -3 to 3.
            float halfRange = Math.Max(Math.Abs(XMinimum), Math.Abs(XMaximum))+1;
            // The range is symmetric around 0 like Update's, but widened, so the fold lines and
            // every difference sit inside it.
            XMinimum = -halfRange;
            XMaximum = halfRange;

            // As in Update: the plotted -log10 p-values, with one unit of headroom above the
            // highest point; the fold lines below span this range.
            List<double> Ylist = dt.AsEnumerable().Select(r => -Math.Log10((double)r[compare + "_PV"])).ToList();
            YMinimum = (float)Ylist.Min();
            YMaximum = (float)Ylist.Max() + 1;

            List<double> PVs = new List<double>();
            double[] control_arr = new double[control_v.Count];
            double[] test_arr = new double[test_v.Count];
            string[] keys = new string[control_v.Count + test_v.Count];
            int n = 0;
            for (int i = 0; i < control_v.Count; i++)
            {
                keys[n] = srcColumns[i];
                n++;
            }
            for (int i = 0; i < test_v.Count; i++)
            {
                keys[n] = testColumns[i];
                n++;
            }
            DataTable pv_dt = dt.DefaultView.ToTable(false, keys);

            foreach (DataRow r in pv_dt.Rows)
            {
                control_arr = new double[control_v.Count];
                test_arr = new double[test_v.Count];

                for (int i = 0; i < control_v.Count; i++)
                {
                    control_arr[i] = double.Parse(r[control_v[i].ToString() + "_Avg_NRC_Log2"].ToString());
                }
                for (int i = 0; i < test_v.Count; i++)
                {
                    test_arr[i] = double.Parse(r[test_v[i].ToString() + "_Avg_NRC_Log2"].ToString());
                }

                try
                {
                    MannWhitneyWilcoxonTest mannWhitney = new MannWhitneyWilcoxonTest(control_arr, test_arr,Accord.Statistics.Testing.TwoSampleHypothesis.FirstValueIsGreaterThanSecond);
                    PVs.Add(mannWhitney.PValue);
                }
                catch {
                    PVs.Add(0.999);
                }
            }

            string filter = "";
            // Points are split exactly as in Update, from the report's stored FC and PV columns:
            // up and down need p below the cutoff and a fold beyond a threshold, and the rest go
            // to OtherPoints.
            filter = $"([{compare}_FC_Log2] >= {foldup.ToString(CultureInfo.InvariantCulture)})";
            filter += " AND ";
            filter += $"([{compare}_PV] < {pValue.ToString(CultureInfo.InvariantCulture)})";
            DataRow[] result = dt.Select(filter);

            var list_x = result.AsEnumerable().Select(r => r.Field<double>(report.GetHeaderName(compare, BaseReport.HEADERTYPE.Foldchange_Log2))).ToList();
            var list_y = result.AsEnumerable().Select(r => -Math.Log10(r.Field<double>(report.GetHeaderName(compare, BaseReport.HEADERTYPE.pValue)))).ToList();
            UpPoints = new ObservableCollection<ScatterModel>();
            for (int i = 0; i < list_x.Count; i++)
            {
                UpPoints.Add(new ScatterModel { XValue = list_x[i], YValue = list_y[i] });
            }

            filter = $"([{compare}_FC_Log2] <= {folddn.ToString(CultureInfo.InvariantCulture)})";
            filter += " AND ";
            filter += $"([{compare}_PV] < {pValue.ToString(CultureInfo.InvariantCulture)})";
            result = dt.Select(filter);

            list_x = result.AsEnumerable().Select(r => r.Field<double>(report.GetHeaderName(compare, BaseReport.HEADERTYPE.Foldchange_Log2))).ToList();
            list_y = result.AsEnumerable().Select(r => -Math.Log10(r.Field<double>(report.GetHeaderName(compare, BaseReport.HEADERTYPE.pValue)))).ToList();
            DnPoints = new ObservableCollection<ScatterModel>();
            for (int i = 0; i < list_x.Count; i++)
            {
                DnPoints.Add(new ScatterModel { XValue = list_x[i], YValue = list_y[i] });
            }

            filter = $"([{compare}_FC_Log2] >= {foldup.ToString(CultureInfo.InvariantCulture)})";
            filter += " AND ";
            filter += $"([{compare}_PV] > {pValue.ToString(CultureInfo.InvariantCulture)})";
            result = dt.Select(filter);

            list_x = result.AsEnumerable().Select(r => r.Field<double>(report.GetHeaderName(compare, BaseReport.HEADERTYPE.Foldchange_Log2))).ToList();
            list_y = result.AsEnumerable().Select(r => -Math.Log10(r.Field<double>(report.GetHeaderName(compare, BaseReport.HEADERTYPE.pValue)))).ToList();
            // OtherPoints is created here and the next two queries append to it, as in Update.
            OtherPoints = new ObservableCollection<ScatterModel>();
            for (int i = 0; i < list_x.Count; i++)
            {
                OtherPoints.Add(new ScatterModel { XValue = list_x[i], YValue = list_y[i] });
            }

            filter = $"([{compare}_FC_Log2] <= {folddn.ToString(CultureInfo.InvariantCulture)})";
            filter += " AND ";
            filter += $"([{compare}_PV] > {pValue.ToString(CultureInfo.InvariantCulture)})";
            result = dt.Select(filter);

            list_x = result.AsEnumerable().Select(r => r.Field<double>(report.GetHeaderName(compare, BaseReport.HEADERTYPE.Foldchange_Log2))).ToList();
            list_y = result.AsEnumerable().Select(r => -Math.Log10(r.Field<double>(report.GetHeaderName(compare, BaseReport.HEADERTYPE.pValue)))).ToList();
            for (int i = 0; i < list_x.Count; i++)
            {
                OtherPoints.Add(new ScatterModel { XValue = list_x[i], YValue = list_y[i] });
            }

            filter = $"([{compare}_FC_Log2] < {foldup.ToString(CultureInfo.InvariantCulture)})";
            filter += " AND ";
            filter += $"([{compare}_FC_Log2] > {folddn.ToString(CultureInfo.InvariantCulture)})";
            result = dt.Select(filter);

            list_x = result.AsEnumerable().Select(r => r.Field<double>(report.GetHeaderName(compare, BaseReport.HEADERTYPE.Foldchange_Log2))).ToList();
            list_y = result.AsEnumerable().Select(r => -Math.Log10(r.Field<double>(report.GetHeaderName(compare, BaseReport.HEADERTYPE.pValue)))).ToList();
            for (int i = 0; i < list_x.Count; i++)
            {
                OtherPoints.Add(new ScatterModel { XValue = list_x[i], YValue = list_y[i] });
            }

            // The horizontal cutoff line runs across the widened X range, one unit past the
            // furthest difference on each side.
            DataLine1 = new ObservableCollection<LineModel>();
            DataLine1.Add(new LineModel { X = XMinimum, Y = -Math.Log10(pValue) });
            DataLine1.Add(new LineModel { X = XMaximum, Y = -Math.Log10(pValue) });

            DataLine2 = new ObservableCollection<LineModel>();
            DataLine2.Add(new LineModel { X = foldup, Y = YMinimum });
            DataLine2.Add(new LineModel { X = foldup, Y = YMaximum });

            DataLine3 = new ObservableCollection<LineModel>();
            DataLine3.Add(new LineModel { X = folddn, Y = YMinimum });
            DataLine3.Add(new LineModel { X = folddn, Y = YMaximum });

            // Raised for the same reason as in Update: the replaced collections are
            // auto-properties and would otherwise go unseen by the chart.
            RaisePropertyChanged("UpPoints");
            RaisePropertyChanged("DnPoints");
            RaisePropertyChanged("OtherPoints");
            RaisePropertyChanged("DataLine1");
            RaisePropertyChanged("DataLine2");
            RaisePropertyChanged("DataLine3");

            IsUpdated = true;
        }
        private DataTable ToDataTable(IEnumerable<object> selectedColumn2)
        {
            DataTable table = new DataTable(typeof(object).Name);
            PropertyInfo[] props = typeof(object).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo prop in props)
            {
                table.Columns.Add(prop.Name, prop.PropertyType);
            }
            foreach (object item in selectedColumn2)
            {
                var values = new object[props.Length];
                for (int i = 0; i < props.Length; i++)
                {
                    values[i] = props[i].GetValue(item, null);
                }

                table.Rows.Add(values);
            }
            return table;
        }

        /// <summary>
        /// Returns 1 when id is a row position from 1 to the row count written as plain digits ("7"
        /// but not "07"), and 0 otherwise. It does this by numbering the rows of the table
        /// GetDataTable returns in a text column ID and selecting on it.
        /// </summary>
        public int Selected2(SfChart sfChart,String id)
        {
            BaseReport report = Globals.ExDEGAAddIn.CurrentReport;
            DataTable selectedDataTable = report.GetDataTable();
            List<string> ids = new List<string>();
            int n = 1;
            foreach (DataRow dr in selectedDataTable.Rows)
            {
                // IDs are 1-based row positions as text ("1", "2", ...), as column A numbers the
                // genes, gathered before the column changes.
                ids.Add(n.ToString());
                n++;
            }
            if (selectedDataTable.Columns.Contains("ID"))
            {
                // This drops the last column, which is where an ID added by an earlier call ends
                // up, so the Add below does not meet a second column named ID.
                selectedDataTable.Columns.RemoveAt(selectedDataTable.Columns.Count - 1);
            }
            selectedDataTable.Columns.Add("ID");

            for (int i = 0; i < selectedDataTable.Rows.Count; i++)
            {
                selectedDataTable.Rows[i]["ID"] = ids[i];
            }
            // Single quotes in id are doubled, as the filter syntax needs inside string literals.
            // A null id becomes an empty literal, which matches no row because every ID is a
            // number.
            string filter = $"([ID] = '{id?.Replace("'", "''")}')";
            DataRow[] selectedDataRow = selectedDataTable.Select(filter);
            if (selectedDataRow.Length != 0)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Finds the row as Selected2 does and, when it exists, adds a draggable label for it on
        /// sfChart at the row's plotted coordinates. Nothing happens when no row matches.
        /// </summary>
        public void Selected(SfChart sfChart, string id)
        {
            BaseReport report = Globals.ExDEGAAddIn.CurrentReport;
            DataTable selectedDataTable = report.GetDataTable();
            List<string> ids = new List<string>();
            int n = 1;
            foreach (DataRow dr in selectedDataTable.Rows)
            {
                ids.Add(n.ToString());
                n++;
            }
            if (selectedDataTable.Columns.Contains("ID"))
            {
                selectedDataTable.Columns.RemoveAt(selectedDataTable.Columns.Count - 1);
            }
            selectedDataTable.Columns.Add("ID");

            for (int i = 0; i < selectedDataTable.Rows.Count; i++)
            {
                selectedDataTable.Rows[i]["ID"] = ids[i];
            }
            string filter = $"([ID] = '{id?.Replace("'", "''")}')";
            DataRow[] selectedDataRow = selectedDataTable.Select(filter);
            if (selectedDataRow.Length != 0)
            {
                string compare = SelectedValue;
                string fc_cl = report.GetHeaderName(compare, BaseReport.HEADERTYPE.Foldchange_Log2);
                string pv_cl = report.GetHeaderName(compare, BaseReport.HEADERTYPE.pValue);
                // The same transforms as the plotted points, so the label is anchored on the row's
                // dot.
                double cellValueX = (double)selectedDataRow[0][fc_cl];
                double cellValueY = -Math.Log10((double)selectedDataRow[0][pv_cl]);
                LineRectangleAnnotation annotation = new LineRectangleAnnotation();
                annotation.CoordinateUnit = Syncfusion.UI.Xaml.Charts.CoordinateUnit.Axis;
                // The as cast leaves ContentTemplate null when the chart's contentTemplate
                // resource is not a DataTemplate.
                annotation.ContentTemplate = sfChart.Resources["contentTemplate"] as DataTemplate;
                annotation.HorizontalTextAlignment = HorizontalAlignment.Center;
                annotation.VerticalTextAlignment = VerticalAlignment.Center;
                annotation.VerticalAlignment = VerticalAlignment.Center;
                annotation.HorizontalAlignment = HorizontalAlignment.Center;
                annotation.CanDrag = true;
                annotation.Stroke = null;
                annotation.Fill = null;

                // Converts fixed pixel sizes into axis units: the pixel position of value 0 plus
                // 80 pixels, read back as a value, is the width 80 pixels span on the X axis at
                // the current zoom, and the same with 20 pixels gives the height on the Y axis.
                // Screen Y grows downward, so on a Y axis that grows upward labelHeight comes out
                // negative.
                double widthPixel = sfChart.ValueToPoint(sfChart.PrimaryAxis, 0) + 80;
                double heightPixel = sfChart.ValueToPoint(sfChart.SecondaryAxis, 0) + 20;
                double labelWidth = sfChart.PointToValue(sfChart.PrimaryAxis, new Point(widthPixel, 0));
                double labelHeight = sfChart.PointToValue(sfChart.SecondaryAxis, new Point(0, heightPixel));

                // This gives the same value as labelHeight; Y1 is moved by it away from the point, and
                // Y2 adds it again, so the box ends at the point's own height.
                double offsetPixel = sfChart.ValueToPoint(sfChart.SecondaryAxis, 0) + 20;
                double labelOffset = sfChart.PointToValue(sfChart.SecondaryAxis, new Point(0, offsetPixel));

                // The label falls back to the primary key when the gene symbol is empty; either
                // string cast throws if its cell holds DBNull.
                var labelText = (string)selectedDataRow[0][report.GetGeneSymbol()];
                if (String.IsNullOrEmpty(labelText))
                {
                    labelText = (string)selectedDataRow[0][report.PrimaryKey];
                }
                annotation.Text = labelText;
                annotation.X1 = cellValueX;
                annotation.Y1 = cellValueY - labelOffset;
                annotation.X2 = (double)annotation.X1 + labelWidth;
                annotation.Y2 = (double)annotation.Y1 + labelHeight;
                annotation.AddLine(sfChart, cellValueX, cellValueY);

                // Earlier annotations are not removed, so each call adds one more label to the
                // chart.
                sfChart.Annotations.Add(annotation);
            }
        }

        /// <summary>
        /// Handles a chart selection change by mapping the chosen scatter point back to its table
        /// row by value and then labelling it as Selected does. It expects the selected segment's
        /// Item to be a List&lt;object&gt; of ScatterModel points, indexed by SelectedIndex.
        /// </summary>
        public void SelectedSegment(object sender, ChartSelectionChangedEventArgs e)
        {
            var sfChart = sender as SfChart;
            var segment = e.SelectedSegment.Item as List<Object>;
            var scatterPoint = segment[e.SelectedIndex] as ScatterModel;
            BaseReport report = Globals.ExDEGAAddIn.CurrentReport;
            DataTable dt = report.GetDataTable();
            string compare = SelectedValue;
            string control_name = report.GetControlName(compare);
            string exp_name = report.GetExternalName(compare);
            string fc_cl = report.GetHeaderName(compare, BaseReport.HEADERTYPE.Foldchange_Log2);
            string pv_cl = report.GetHeaderName(compare, BaseReport.HEADERTYPE.pValue);
            // Undoes the plot's -log10: a Y of 2 gives p 0.01.
            double pointPValue = Math.Pow(10, -scatterPoint.YValue);
            // The point's X is the row's stored value, so it matches exactly; the p-value comes
            // back from the round trip only close to the stored one, so it matches within a
            // relative tolerance (0 still matches 0). With no match nothing is drawn, and with
            // several matches only the first is labelled.
            DataRow[] selectedDataRow = dt.AsEnumerable().Where(r => r.Field<double>(fc_cl) == scatterPoint.XValue && Math.Abs(r.Field<double>(pv_cl) - pointPValue) <= 1e-9 * r.Field<double>(pv_cl)).ToArray();
            if (selectedDataRow.Length != 0)
            {
                LineRectangleAnnotation annotation = new LineRectangleAnnotation();
                annotation.CoordinateUnit = Syncfusion.UI.Xaml.Charts.CoordinateUnit.Axis;
                annotation.ContentTemplate = sfChart.Resources["contentTemplate"] as DataTemplate;
                annotation.HorizontalTextAlignment = HorizontalAlignment.Center;
                annotation.VerticalTextAlignment = VerticalAlignment.Center;
                annotation.VerticalAlignment = VerticalAlignment.Center;
                annotation.HorizontalAlignment = HorizontalAlignment.Center;
                annotation.CanDrag = true;
                annotation.Stroke = null;
                annotation.Fill = null;

                double widthPixel = sfChart.ValueToPoint(sfChart.PrimaryAxis, 0) + 80;
                double heightPixel = sfChart.ValueToPoint(sfChart.SecondaryAxis, 0) + 20;
                double labelWidth = sfChart.PointToValue(sfChart.PrimaryAxis, new Point(widthPixel, 0));
                double labelHeight = sfChart.PointToValue(sfChart.SecondaryAxis, new Point(0, heightPixel));

                double offsetPixel = sfChart.ValueToPoint(sfChart.SecondaryAxis, 0) + 20;
                double labelOffset = sfChart.PointToValue(sfChart.SecondaryAxis, new Point(0, offsetPixel));

                var labelText = (string)selectedDataRow[0][report.GetGeneSymbol()];
                if (String.IsNullOrEmpty(labelText))
                {
                    labelText = (string)selectedDataRow[0][report.PrimaryKey];
                }
                annotation.Text = labelText;
                // The label is anchored on the clicked point itself rather than on the matched
                // row's values, which are equal in X and close in p.
                annotation.X1 = scatterPoint.XValue;
                // Same vertical placement as in Selected: Y1 is shifted by one label height away
                // from the point, so Y2 lands back at the point's height.
                annotation.Y1 = scatterPoint.YValue - labelOffset;
                annotation.X2 = (double)annotation.X1 + labelWidth;
                annotation.Y2 = (double)annotation.Y1 + labelHeight;
                annotation.AddLine(sfChart, scatterPoint.XValue, scatterPoint.YValue);

                sfChart.Annotations.Add(annotation);
            }
        }

        public String GeneSelectList { get; set; }
    }
}

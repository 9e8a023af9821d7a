/*
 * Offers the current report's comparisons or samples as a list of tickable entries, then exports
 * values for the ticked entries to a file the user picks. Only genes in the user's find list are
 * exported. The constructor collects the distinct comparison names and their control and external
 * sample names, then fills ExportElements with the comparisons. Setting Type rebuilds that list
 * from comparisons or from samples, and it also picks which kind of report header each export
 * reads. Each export first adds an ID column to the report's table and keeps the rows whose
 * primary key is in UserInfo.FindIDS. It then copies the report headers of the ticked names under
 * those names and writes tab-separated text or a GCT file. The Calculate methods rewrite a table's
 * cells in place, as code strings, log2 values or per-row scores.
 */
using ExcelAddIn1;
using Syncfusion.Windows.Shared;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;

namespace ExcelAddIn1.ViewModel
{
    public class HeatmapViewModel : Syncfusion.Windows.Shared.NotificationObject
    {
        /// <summary>
        /// Each distinct comparison name of the report, in the order the report lists them; this is
        /// the source of ExportElements when Type is Foldchange.
        /// </summary>
        private List<string> compares;
        /// <summary>
        /// Each distinct control and external sample name across all comparisons, in first-seen
        /// order; this is the source of ExportElements for any other Type value.
        /// </summary>
        private List<string> samples;
        // Empty until the constructor lists the report's comparisons, so a constructor that
        // fails (no report open) leaves nothing to tick instead of no list.
        public ObservableCollection<ElementModel> ExportElements { get; set; } = new ObservableCollection<ElementModel>();
        /// <summary>
        /// Backing value only: ticking elements one by one never changes it.
        /// </summary>
        private bool isSelectAll;
        /// <summary>
        /// Ticks or clears every element of the list.
        /// </summary>
        public bool IsSelectAll
        {
            get { return this.isSelectAll; }
            set
            {
                this.isSelectAll = value;
                // Applies only to the elements present now; a list rebuilt by PopulateCompares or
                // PopulateSamples starts with every element unticked.
                foreach (ElementModel m in ExportElements)
                {
                    m.IsSelected = value;
                }
                RaisePropertyChanged("IsSelectAll");
            }
        }
        /// <summary>
        /// The chosen kind is kept as an int in type; ReadCount takes the value 2 by following
        /// Foldchange = 1.
        /// </summary>
        public enum TYPE
        {
            Foldchange = 1,
            ReadCount
        }
        /// <summary>
        /// Starts as 1 (Foldchange), which matches the comparison list the constructor builds.
        /// </summary>
        private int type = (int)TYPE.Foldchange;

        /// <summary>
        /// Setting Type rebuilds ExportElements from compares when the value is 1 and from samples
        /// for any other value, such as 2. Earlier ticks are lost, even when the same value is set
        /// again.
        /// </summary>
        public int Type
        {
            get { return this.type; }
            set
            {
                this.type = value;
                if (this.type == (int)TYPE.Foldchange)
                {
                    PopulateCompares();
                }
                else
                {
                    PopulateSamples();
                }
                
                RaisePropertyChanged("Type");
            }
        }

        public enum CALCULATE_TYPE
        {
            ZScore = 1
        }
        private int calculateType = 2; 
        public int CalculateType
        {
            get { return this.calculateType; }
            set
            {
                this.calculateType = value;

                RaisePropertyChanged("CalculateType");
            }
        }

        /// <summary>
        /// Needs the add-in's current report. Any exception while reading it is swallowed, which
        /// leaves ExportElements as the empty initial collection.
        /// </summary>
        public HeatmapViewModel()
        {
            try
            {
                samples = new List<string>();
                compares = new List<string>();
                // Reading the report through the add-in's global means this view model always
                // works on whichever report is current when it is built.
                BaseReport report = Globals.ExDEGAAddIn.CurrentReport;
                foreach (string compare in report.Compares)
                {
                    // The Contains checks keep each name once, so a comparison listed twice adds
                    // its name and its samples only once.
                    if (!compares.Contains(compare))
                    {
                        compares.Add(compare);
                    }

                    // Each comparison contributes its control and its external sample. For
                    // example, comparisons c1 (control X, external Y) and c2 (control X, external
                    // Z) give samples X, Y, Z.
                    string control = report.GetControlName(compare);
                    string external = report.GetExternalName(compare);
                    if (!samples.Contains(control))
                    {
                        samples.Add(control);
                    }
                    if (!samples.Contains(external))
                    {
                        samples.Add(external);
                    }
                }
                // The list starts in Foldchange mode, which matches the initial value of type.
                PopulateCompares();
            }
            catch (Exception)
            {

            }
            
        }

        /// <summary>
        /// Replaces ExportElements with a new collection instead of clearing it, so the
        /// ExportElements notification is what tells listeners to switch lists. Each new element
        /// starts unticked.
        /// </summary>
        private void PopulateCompares()
        {
            ExportElements = new ObservableCollection<ElementModel>();
            foreach (string sample in compares)
            {
                ExportElements.Add(new ElementModel() { IsSelected = false, Name = sample });
            }
            RaisePropertyChanged("ExportElements");
        }

        /// <summary>
        /// Builds the list the same way as PopulateCompares, but from the sample names.
        /// </summary>
        private void PopulateSamples()
        {
            ExportElements = new ObservableCollection<ElementModel>();
            foreach (string sample in samples)
            {
                ExportElements.Add(new ElementModel() { IsSelected = false, Name = sample });
            }
            RaisePropertyChanged("ExportElements");
        }

        /// <summary>
        /// Returns true at the first ticked element. An empty list gives false, so the exports that
        /// check this stop with a message.
        /// </summary>
        public bool IsSelectedElement() 
        {
            foreach(ElementModel e in ExportElements) { 
            if(e.IsSelected )return true;
            }
            return false;
        }
        /// <summary>
        /// Writes a tab-separated file for the genes in the user's find list. The file has a Gene
        /// Symbol column, then one column per ticked element, named after that element. Each column
        /// holds the report's fold-change value or its normalized log2 read-count value, depending
        /// on Type. Nothing is written when no element is ticked or when the dialog is cancelled.
        /// </summary>
        public void ExportData(){


            if(!IsSelectedElement() )
            {
                MessageBox.Show("Please select at least one column.");
            }else{

            BaseReport report = Globals.ExDEGAAddIn.CurrentReport;
            System.Data.DataTable source = report.GetDataTable();
            List<String> IDS = new List<string>();
            foreach (System.Data.DataRow row in source.Rows)
            {//add ID column
                // Reads each DataRow's non-public ObjectID field by reflection. The texts are
                // gathered before the columns change, so IDS[i] belongs to Rows[i].
                FieldInfo field = typeof(System.Data.DataRow).GetField("ObjectID", BindingFlags.Instance | BindingFlags.NonPublic);
                string ID = field.GetValue(row).ToString();
                IDS.Add(ID);
            }

            // When a column named ID exists, the last column is removed so that the Add below
            // doesn't throw DuplicateNameException. This removes the right column only while ID is
            // the last one, which is where the Add puts it.
            if (source.Columns.Contains("ID"))
            {
                source.Columns.RemoveAt(source.Columns.Count - 1);
            }
            source.Columns.Add("ID");//last column

            for (int i = 0; i < source.Rows.Count; i++)//add ID value to each row.
            {
                // Writes the collected IDs back by row position, so the report's table keeps the
                // new ID column after the export.
                source.Rows[i]["ID"] = IDS[i];
            }
            // The view holds only rows whose primary-key cell value UserInfo.FindIDS contains, in
            // the table's row order.
            var values = source.AsEnumerable().Where(r => report.UserInfo.FindIDS.Contains(r[report.PrimaryKey]));//from original data
            System.Data.DataView selectedView = values.AsDataView();

            List<string> headers = new List<string>();
            List<string> columns = new List<string>();
            // headers holds the report header to read and columns holds the display name for it.
            // The two lists are filled in step, so index i matches in both.
            if (type == (int)TYPE.Foldchange)
            {
                foreach (ElementModel m in ExportElements)
                {
                    if (m.IsSelected)
                    {
                        // GetHeaderName turns a display name into the report header of the
                        // requested kind; here the kind is the fold-change header.
                        headers.Add(report.GetHeaderName(m.Name, BaseReport.HEADERTYPE.Foldchange));
                        columns.Add(m.Name);
                        
                    }
                }
            }
            else
            {
                foreach (ElementModel m in ExportElements)
                {
                    if (m.IsSelected)
                    {
                        headers.Add(report.GetHeaderName(m.Name, BaseReport.HEADERTYPE.NormalizedRC_Log2));
                        columns.Add(m.Name);
                    }
                }
            }
            // ToTable(false, ...) copies every row of the view, duplicates included, keeping only
            // the named report headers in the order of the ticked elements. A header the table
            // lacks makes it fail.
            System.Data.DataTable selected = selectedView.ToTable(false, headers.ToArray());
            // Renames columns by position. For example, if the second ticked element is "B",
            // column 1 changes from B's report header to "B".
            for(int i = 0; i < headers.Count; i++)
            {
                selected.Columns[i].ColumnName = columns[i];
            }
            // Projecting the same view again gives the gene symbols in the same row order, so
            // symbol i belongs to row i of selected. Field<string> requires that column to hold
            // strings.
            System.Data.DataTable genesymbol = selectedView.ToTable(false, report.GetGeneSymbol());
            List<string> genesymbolList = genesymbol.AsEnumerable().Select(r => r.Field<string>(report.GetGeneSymbol())).ToList();

            // After this step, Gene Symbol is the file's first column.
            AddGeneSymbolColumn(selected, genesymbolList);

            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog.FileName = "Untitled";
            saveFileDialog.Filter = "Tab Delimited Text File(*.txt)|*.txt|All files (*.*)|*.*";

            // ShowDialog returns a nullable bool, so the file is written only on an explicit true;
            // cancelling writes nothing.
            if (saveFileDialog.ShowDialog() == true)
            {
                // Builds the whole file in memory: a line of column names, then one line per row.
                // Cells are joined by tabs and converted with ToString, so a DBNull cell is
                // written as empty text.
                StringBuilder sb = new StringBuilder();
                var columnNames = selected.Columns.Cast<DataColumn>().
                                  Select(column => column.ColumnName);
                sb.AppendLine(string.Join("\t", columnNames));

                foreach (DataRow row in selected.Rows)
                {
                    var fields = row.ItemArray.Select(field => field.ToString());
                    sb.AppendLine(string.Join("\t", fields));
                }

                // FileMode.Create overwrites an existing file of that name, and closing the writer
                // also closes the FileStream.
                FileStream fileStream = new FileStream(saveFileDialog.FileName, FileMode.Create, FileAccess.Write);
                StreamWriter writer = new StreamWriter(fileStream);
                writer.Write(sb.ToString());
                writer.Flush();
                writer.Close();
            }
            }
        }
        /// <summary>
        /// Takes the same steps as ExportData and writes the same kind of tab-separated file; only
        /// the message text differs.
        /// </summary>
        internal void ExportData_Graphic()
        {


            if(!IsSelectedElement() )
            {
                MessageBox.Show("Please select at least one column..");
            }else{
            

            BaseReport report = Globals.ExDEGAAddIn.CurrentReport;
            System.Data.DataTable source = report.GetDataTable();
            List<String> IDS = new List<string>();
            foreach (System.Data.DataRow row in source.Rows)
            {//add ID column
                // The ID column steps match those in ExportData, and they leave the same ID column
                // in the report's table.
                FieldInfo field = typeof(System.Data.DataRow).GetField("ObjectID", BindingFlags.Instance | BindingFlags.NonPublic);
                string ID = field.GetValue(row).ToString();
                IDS.Add(ID);
            }

            if (source.Columns.Contains("ID"))
            {
                source.Columns.RemoveAt(source.Columns.Count - 1);
            }
            source.Columns.Add("ID");//last column

            for (int i = 0; i < source.Rows.Count; i++)//add ID value to each row.
            {
                source.Rows[i]["ID"] = IDS[i];
            }
            var values = source.AsEnumerable().Where(r => report.UserInfo.FindIDS.Contains(r[report.PrimaryKey]));//from original data
            System.Data.DataView selectedView = values.AsDataView();

            List<string> headers = new List<string>();
            List<string> columns = new List<string>();
            // As in ExportData, headers and columns fill in step, so index i matches in both.
            if (type == (int)TYPE.Foldchange)
            {
                foreach (ElementModel m in ExportElements)
                {
                    if (m.IsSelected)
                    {
                        headers.Add(report.GetHeaderName(m.Name, BaseReport.HEADERTYPE.Foldchange));
                        columns.Add(m.Name);
                        
                    }
                }
            }
            else
            {
                foreach (ElementModel m in ExportElements)
                {
                    if (m.IsSelected)
                    {
                        headers.Add(report.GetHeaderName(m.Name, BaseReport.HEADERTYPE.NormalizedRC_Log2));
                        columns.Add(m.Name);
                    }
                }
            }
            System.Data.DataTable selected = selectedView.ToTable(false, headers.ToArray());
            for(int i = 0; i < headers.Count; i++)
            {
                selected.Columns[i].ColumnName = columns[i];
            }
            System.Data.DataTable genesymbol = selectedView.ToTable(false, report.GetGeneSymbol());
            List<string> genesymbolList = genesymbol.AsEnumerable().Select(r => r.Field<string>(report.GetGeneSymbol())).ToList();

            // Gene Symbol becomes column 0 of the file here, as in ExportData.
            AddGeneSymbolColumn(selected, genesymbolList);

            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog.FileName = "Untitled";
            saveFileDialog.Filter = "Tab Delimited Text File(*.txt)|*.txt|All files (*.*)|*.*";

            if (saveFileDialog.ShowDialog() == true)
            {
                StringBuilder sb = new StringBuilder();
                var columnNames = selected.Columns.Cast<DataColumn>().
                                  Select(column => column.ColumnName);
                sb.AppendLine(string.Join("\t", columnNames));

                foreach (DataRow row in selected.Rows)
                {
                    var fields = row.ItemArray.Select(field => field.ToString());
                    sb.AppendLine(string.Join("\t", fields));
                }

                FileStream fileStream = new FileStream(saveFileDialog.FileName, FileMode.Create, FileAccess.Write);
                StreamWriter writer = new StreamWriter(fileStream);
                writer.Write(sb.ToString());
                writer.Flush();
                writer.Close();
            }
            }
        }
        /// <summary>
        /// Works like ExportData, but CalculateFoldchange2 turns the ticked values into code
        /// strings before the Gene Symbol column is added. In Foldchange mode only one ticked
        /// element is accepted. In ReadCount mode any number passes, and those values are coded
        /// with the same bounds.
        /// </summary>
        internal void ExportData3()
        {
            // An empty selection also stops here, with the same message text as when a second
            // element is ticked.
            if(!IsSelectedElement() )
            {
                MessageBox.Show("Please select only one column.");
            }else{
            BaseReport report = Globals.ExDEGAAddIn.CurrentReport;
            System.Data.DataTable source = report.GetDataTable();
            List<String> IDS = new List<string>();
            foreach (System.Data.DataRow row in source.Rows)
            {//add ID column
                FieldInfo field = typeof(System.Data.DataRow).GetField("ObjectID", BindingFlags.Instance | BindingFlags.NonPublic);
                string ID = field.GetValue(row).ToString();
                IDS.Add(ID);
            }

            if (source.Columns.Contains("ID"))
            {
                source.Columns.RemoveAt(source.Columns.Count - 1);
            }
            source.Columns.Add("ID");//last column

            for (int i = 0; i < source.Rows.Count; i++)//add ID value to each row.
            {
                source.Rows[i]["ID"] = IDS[i];
            }


            var values = source.AsEnumerable().Where(r => report.UserInfo.FindIDS.Contains(r[report.PrimaryKey]));//from original data
            System.Data.DataView selectedView = values.AsDataView();

            List<string> headers = new List<string>();
            List<string> columns = new List<string>();

            // count tallies ticked elements inside the loop, so the return comes at the second
            // ticked element. By then the ID column has already been added to the report's table,
            // and no file dialog has opened.
            int count = 0;
            if (type == (int)TYPE.Foldchange)
            {
                System.Diagnostics.Debug.WriteLine(this.ExportElements.Count);
                foreach (ElementModel m in ExportElements)
                {
                    if (m.IsSelected)
                    {
                        headers.Add(report.GetHeaderName(m.Name, BaseReport.HEADERTYPE.Foldchange));
                        columns.Add(m.Name);
                        count++;
                        if (count > 1)
                        {
                            MessageBox.Show("Please select only one column.");
                            return;
                        }
                    }
                }
            }
            else
            {
                foreach (ElementModel m in ExportElements)
                {
                    if (m.IsSelected)
                    {
                        headers.Add(report.GetHeaderName(m.Name, BaseReport.HEADERTYPE.NormalizedRC_Log2));
                        columns.Add(m.Name);
                    }
                }
            }
            System.Data.DataTable selected = selectedView.ToTable(false, headers.ToArray());
            for (int i = 0; i < headers.Count; i++)
            {
                selected.Columns[i].ColumnName = columns[i];
            }
            // Runs before AddGeneSymbolColumn because it casts every cell to double; a string Gene
            // Symbol column would make that cast throw.
            CalculateFoldchange2(selected);
            System.Data.DataTable genesymbol = selectedView.ToTable(false, report.GetGeneSymbol());
            List<string> genesymbolList = genesymbol.AsEnumerable().Select(r => r.Field<string>(report.GetGeneSymbol())).ToList();

            AddGeneSymbolColumn(selected, genesymbolList);

            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog.FileName = "Untitled";
            saveFileDialog.Filter = "Tab Delimited Text File(*.txt)|*.txt|All files (*.*)|*.*";

            if (saveFileDialog.ShowDialog() == true)
            {
                StringBuilder sb = new StringBuilder();
                var columnNames = selected.Columns.Cast<DataColumn>().
                                  Select(column => column.ColumnName);
                sb.AppendLine(string.Join("\t", columnNames));

                foreach (DataRow row in selected.Rows)
                {
                    var fields = row.ItemArray.Select(field => field.ToString());
                    sb.AppendLine(string.Join("\t", fields));
                }

                FileStream fileStream = new FileStream(saveFileDialog.FileName, FileMode.Create, FileAccess.Write);
                StreamWriter writer = new StreamWriter(fileStream);
                writer.Write(sb.ToString());
                writer.Flush();
                writer.Close();
            }
            }

        }
        /// <summary>
        /// Writes the ticked columns of the genes in the user's find list as a GSEA expression file
        /// (.gct 1.2): the version line, the row and column counts, the header line, then one line
        /// per gene (symbol, description, values).
        /// </summary>
        internal void ExportData_GseaGct()
        {
            if (!IsSelectedElement())
            {
                MessageBox.Show("Please select at least one column.");
                return;
            }
            BaseReport report = Globals.ExDEGAAddIn.CurrentReport;
            System.Data.DataTable source = report.GetDataTable();
            // The field lookup is done once here, then applied to every row, giving the same ID
            // texts as the per-row lookups in the other exports.
            FieldInfo field = typeof(System.Data.DataRow).GetField("ObjectID", BindingFlags.Instance | BindingFlags.NonPublic);
            List<string> IDS = source.Rows.Cast<DataRow>().Select(row => field.GetValue(row).ToString()).ToList();
            if (source.Columns.Contains("ID"))
            {
                source.Columns.RemoveAt(source.Columns.Count - 1);
            }
            source.Columns.Add("ID");//last column
            for (int i = 0; i < source.Rows.Count; i++)
            {
                source.Rows[i]["ID"] = IDS[i];
            }
            // ToList fixes the set of kept rows, so the count line and the gene lines agree.
            var rows = source.AsEnumerable().Where(r => report.UserInfo.FindIDS.Contains(r[report.PrimaryKey])).ToList();
            // The ticked elements, in list order, become the file's sample columns.
            var selected = ExportElements.Where(m => m.IsSelected).ToList();
            // A Type of 1 reads fold-change headers; any other value reads normalized log2
            // read-count headers.
            var header = type == (int)TYPE.Foldchange ? BaseReport.HEADERTYPE.Foldchange : BaseReport.HEADERTYPE.NormalizedRC_Log2;

            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog.FileName = "Untitled";
            saveFileDialog.Filter = "GSEA Expression File(*.gct)|*.gct|All files (*.*)|*.*";
            if (saveFileDialog.ShowDialog() == true)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("#1.2");
                // The second line holds the gene and column counts; for example, 120 kept genes
                // and three ticked elements give "120\t3".
                sb.AppendLine(rows.Count + "\t" + selected.Count);
                sb.AppendLine("NAME\tDescription\t" + string.Join("\t", selected.Select(m => m.Name)));
                foreach (DataRow row in rows)
                {
                    // Each line holds the gene symbol, the text na as description, then the value
                    // under each ticked element's report header, looked up by name per row. A
                    // header the table lacks makes the indexer throw, and a DBNull value is
                    // written as empty text.
                    sb.AppendLine(row[report.GetGeneSymbol()] + "\tna\t" + string.Join("\t", selected.Select(m => row[report.GetHeaderName(m.Name, header)])));
                }
                // File.WriteAllText replaces any existing content and writes UTF-8 without a byte
                // order mark.
                File.WriteAllText(saveFileDialog.FileName, sb.ToString());
            }
        }

        /// <summary>
        /// Adds a string column named Gene Symbol and moves it to position 0, shifting every other
        /// column right by one. Row i is then filled with genes[i]. genes needs at least as many
        /// entries as the table has rows, or indexing throws ArgumentOutOfRangeException. A table
        /// that already has a Gene Symbol column makes Add throw DuplicateNameException.
        /// </summary>
        private void AddGeneSymbolColumn(System.Data.DataTable table, List<string> genes)
        {
            DataColumn column = table.Columns.Add("Gene Symbol", System.Type.GetType("System.String"));
            column.SetOrdinal(0);
            for (int i = 0; i < table.Rows.Count; i++)
            {
                table.Rows[i]["Gene Symbol"] = genes[i];
            }
        }

        /// <summary>
        /// Writes only the gene symbols of the rows in the find list, one per line and with no
        /// header line. It doesn't check for a ticked element, and it adds the ID column to the
        /// report's table like the other exports.
        /// </summary>
        internal void ExportData2()
        {
            BaseReport report = Globals.ExDEGAAddIn.CurrentReport;
            System.Data.DataTable source = report.GetDataTable();
            List<String> IDS = new List<string>();
            foreach (System.Data.DataRow row in source.Rows)
            {//add ID column
                FieldInfo field = typeof(System.Data.DataRow).GetField("ObjectID", BindingFlags.Instance | BindingFlags.NonPublic);
                string ID = field.GetValue(row).ToString();
                IDS.Add(ID);
            }

            if (source.Columns.Contains("ID"))
            {
                source.Columns.RemoveAt(source.Columns.Count - 1);
            }
            source.Columns.Add("ID");//last column

            for (int i = 0; i < source.Rows.Count; i++)//add ID value to each row.
            {
                source.Rows[i]["ID"] = IDS[i];
            }


            var values = source.AsEnumerable().Where(r => report.UserInfo.FindIDS.Contains(r[report.PrimaryKey]));//from original data
            System.Data.DataView selectedView = values.AsDataView();

            List<string> headers = new List<string>();
            List<string> columns = new List<string>();
            if (type == (int)TYPE.Foldchange)
            {
                foreach (ElementModel m in ExportElements)
                {
                    if (m.IsSelected)
                    {
                        headers.Add(report.GetHeaderName(m.Name, BaseReport.HEADERTYPE.Foldchange));
                        columns.Add(m.Name);

                    }
                }
            }
            else
            {
                foreach (ElementModel m in ExportElements)
                {
                    if (m.IsSelected)
                    {
                        headers.Add(report.GetHeaderName(m.Name, BaseReport.HEADERTYPE.NormalizedRC_Log2));
                        columns.Add(m.Name);
                    }
                }
            }
            System.Data.DataTable selected = selectedView.ToTable(false, headers.ToArray());
            System.Data.DataTable genesymbol = selectedView.ToTable(false, report.GetGeneSymbol());
            List<string> genesymbolList = genesymbol.AsEnumerable().Select(r => r.Field<string>(report.GetGeneSymbol())).ToList();

            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog.FileName = "Untitled";
            saveFileDialog.Filter = "Tab Delimited Text File(*.txt)|*.txt|All files (*.*)|*.*";

            if (saveFileDialog.ShowDialog() == true)
            {
                StringBuilder sb = new StringBuilder();

                // Each row of genesymbol has a single cell, so each line is one symbol with no
                // tab.
                foreach (DataRow row in genesymbol.Rows)
                {
                    var fields = row.ItemArray.Select(field => field.ToString());
                    sb.AppendLine(string.Join("\t", fields));
                }

                FileStream fileStream = new FileStream(saveFileDialog.FileName, FileMode.Create, FileAccess.Write);
                StreamWriter writer = new StreamWriter(fileStream);
                writer.Write(sb.ToString());
                writer.Flush();
                writer.Close();
            }
        }

        /// <summary>
        /// Picks the transform by type: a value of 2 (ReadCount) gives per-row z-scores, and any
        /// other value gives the base-2 log of each cell. Both rewrite the table in place.
        /// </summary>
        private void CalculateData(System.Data.DataTable selected)
        {
            if (type == (int)TYPE.ReadCount)//ReadCount data
            {
                System.Diagnostics.Debug.WriteLine("CalculateData: ReadCount - ZScore");
                CalculateReadCountByZScore(selected);
            }
            else//foldchange
            {
                System.Diagnostics.Debug.WriteLine("CalculateData: Foldchange");
                CalculateFoldchange(selected);
            }
        }
        /// <summary>
        /// Replaces every cell with its base-2 log; for example, 4 becomes 2 and 0.5 becomes -1. As
        /// with Math.Log, 0 gives negative infinity and a negative value gives NaN. Every cell must
        /// hold a boxed double, or the cast throws InvalidCastException.
        /// </summary>
        private void CalculateFoldchange(System.Data.DataTable selected)
        {
            double log = 0;
            int col = selected.Columns.Count;
            for (int i = 0; i < selected.Rows.Count; i++)
            {
                for (int j = 0; j < col; j++)
                {
                    log = Math.Log((double)selected.Rows[i][j], 2);
                    selected.Rows[i][j] = log;
                   
                }
            }
        }
        /// <summary>
        /// Turns each cell, read as a fold change, into a code string by band. High bands are above
        /// 8, 4–8, 2–4, 1.5–2 and 1.25–1.5; low bands are below 0.125, 0.125–0.25, 0.25–0.5,
        /// 0.5–0.666666666 and 0.666666666–0.8, with every bound exclusive. Anything else becomes a
        /// dot: values from 0.8 to 1.25, and values exactly on a bound such as 8.0 or 2.0. For
        /// example, 3.0 falls into the 2–4 band and 1.0 becomes a dot.
        /// </summary>
        private void CalculateFoldchange2(System.Data.DataTable selected)
        {
            // The codes are text, which the report's number columns can't hold, so the columns are
            // first replaced by object columns holding the same values.
            System.Data.DataTable values = selected.Copy();
            selected.Rows.Clear();
            selected.Columns.Clear();
            // Column names and order are kept, and each row's ItemArray goes back in the same
            // position, so cells hold their original boxed doubles until they are replaced below.
            foreach (DataColumn column in values.Columns) selected.Columns.Add(column.ColumnName, typeof(object));
            foreach (DataRow row in values.Rows) selected.Rows.Add(row.ItemArray);
            int col = selected.Columns.Count;
            for (int i = 0; i < selected.Rows.Count; i++)
            {
                for (int j = 0; j < col; j++)
                {
                    // Each cell is cast straight to double, so a DBNull or non-double cell throws
                    // InvalidCastException. Each cell is visited once, so a replaced string is
                    // never read back.
                    if ((double)selected.Rows[i][j] > 8.0)
                    {
                        selected.Rows[i][j] = "#FF0000,black";
                    }
                    else if ((double)selected.Rows[i][j] < 8.0 && (double)selected.Rows[i][j] > 4.0)
                    {
                        selected.Rows[i][j] = "#FF4500,black";

                    }
                    else if ((double)selected.Rows[i][j] < 4.0 && (double)selected.Rows[i][j] > 2.0)
                    {
                        selected.Rows[i][j] = "#FF6347,black";

                    }
                    else if ((double)selected.Rows[i][j] < 2.0 && (double)selected.Rows[i][j] > 1.5)
                    {
                        selected.Rows[i][j] = "#FFA07A,black";

                    }
                    else if ((double)selected.Rows[i][j] < 1.5 && (double)selected.Rows[i][j] > 1.25)
                    {
                        selected.Rows[i][j] = "#FFE4c3,black";

                    }
                    else if ((double)selected.Rows[i][j] < 0.125)
                    {
                        // This band has no lower bound, so zero and negative values also take this
                        // code.
                        selected.Rows[i][j] = "#1E90FF,black";
                    }
                    else if ((double)selected.Rows[i][j] < 0.25 && (double)selected.Rows[i][j] > 0.125)
                    {
                        selected.Rows[i][j] = "#00BFFF,black";

                    }
                    else if ((double)selected.Rows[i][j] < 0.5 && (double)selected.Rows[i][j] > 0.25)
                    {
                        selected.Rows[i][j] = "#87CEEB,black";

                    }
                    else if ((double)selected.Rows[i][j] < 0.666666666 && (double)selected.Rows[i][j] > 0.5)
                    {
                        selected.Rows[i][j] = "#B0E0E6,black";

                    }
                    else if ((double)selected.Rows[i][j] > 0.666666666 && (double)selected.Rows[i][j] < 0.8)
                    {
                        selected.Rows[i][j] = "#E0FFFF,black";

                    }
                    else
                    {
                        selected.Rows[i][j] = ".";
                    }

                }
            }
        }

        /// <summary>
        /// Scores each row against itself. Each cell x, a log2 value, becomes log10(2^x), which
        /// equals x times log10(2). The result is that value minus the row mean, divided by the
        /// row's STDEV. For a row of 1 and 3, the converted values are about 0.301 and 0.903, with
        /// a mean of 0.602, so the cells become -0.301 and +0.301, each divided by STDEV's result.
        /// </summary>
        private void CalculateReadCountByZScore(System.Data.DataTable selected)
        {
            double log = 0;
            double average = 0;
            double stdevp = 0;
            int col = selected.Columns.Count;
            for (int i = 0; i < selected.Rows.Count; i++)
            {
                DataRow row = selected.Rows[i];
                // Row values are taken before any cell is overwritten, so the mean and spread come
                // from the original row. OfType<double> skips non-double cells here, but the loop
                // below casts every column and would throw on one.
                List<double> items = (from item in row.ItemArray.OfType<double>() select item).ToList();
                for (int j = 0; j < items.Count; j++)
                {
                    items[j] = Math.Log10(Math.Pow(2, items[j]));
                }
                average = items.Average();
                // If STDEV returns 0 for a row of equal values, the division gives NaN rather than
                // an exception.
                stdevp = items.STDEV();
                for (int j = 0; j < col; j++)
                {
                    log = Math.Log10(Math.Pow(2, (double)selected.Rows[i][j]));
                    selected.Rows[i][j] = (log - average) / stdevp;

                }
            }
        }

        /// <summary>
        /// Centres each row on its median in linear scale: each cell x becomes log2(2^x divided by
        /// the median of the row's 2^x values). For a row of 1, 2, 3, the linear values are 2, 4,
        /// 8; with a median of 4 the cells become -1, 0 and 1.
        /// </summary>
        private void CalculateReadCountByMedian(System.Data.DataTable selected)
        {
            double linear = 0;
            double median = 0;
            int col = selected.Columns.Count;
            for (int i = 0; i < selected.Rows.Count; i++)
            {
                DataRow row = selected.Rows[i];
                // As in the z-score method, the row is read before any cell is rewritten, so the
                // median comes from the original values.
                List<double> items = (from item in row.ItemArray.OfType<double>() select item).ToList();
                for (int j = 0; j < items.Count; j++)
                {
                    items[j] = Math.Pow(2, items[j]);
                }
                median = items.Median();
                for (int j = 0; j < col; j++)
                {
                    linear = Math.Pow(2, (double)selected.Rows[i][j]);
                    selected.Rows[i][j] = Math.Log(linear / median, 2);

                }
            }
        }

        /// <summary>
        /// One tickable entry of ExportElements, whose Name is a comparison or sample name. Each
        /// setter raises a change notification, so listeners also see ticks made through
        /// IsSelectAll.
        /// </summary>
        public class ElementModel : Syncfusion.Windows.Shared.NotificationObject
        {
            private bool isSelected;
            public bool IsSelected
            {
                get { return this.isSelected; }
                set
                {
                    this.isSelected = value;
                    RaisePropertyChanged("IsSelected");
                }
            }

            private string name;
            public string Name
            {
                get { return this.name; }
                set
                {
                    this.name = value;
                    RaisePropertyChanged("Name");
                }
            }

    }      
    }
}

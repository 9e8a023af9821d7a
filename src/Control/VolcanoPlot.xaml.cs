/*
 * Code-behind for a volcano plot chart that saves or prints the chart, labels genes the user
 * lists, and steps a p-value threshold through fixed values. Most handlers take a
 * VolcanoPlotViewModel from DataContext and pass plotting or selection to it. Gene labels live in
 * the chart's Annotations collection, which this class clears or trims directly. Saving first
 * resets the scroll position and scale so the grid renders whole, then restores both. The p-value
 * spinner's template buttons are found on load and share one mouse-down handler.
 */
using ExcelAddIn1.Code;
using ExcelAddIn1.Commands;
using Syncfusion.UI.Xaml.Charts;
using Syncfusion.Windows.Shared;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Orientation = System.Windows.Controls.Orientation;

namespace ExcelAddIn1.Control
{
    /// <summary>
    /// VolcanoPlot.xaml の相互作用ロジック
    /// </summary>
    public partial class VolcanoPlot : System.Windows.Controls.UserControl
    {

        /// <summary>
        /// Cached template parts of the pValue spinner, filled on the first Loaded so their handler
        /// is attached only once.
        /// </summary>
        private RepeatButton upbutton = null;
        private RepeatButton downbutton = null;
        public VolcanoPlot()
        {
            InitializeComponent();
        }
        private void OnOption_Click(object sender, RoutedEventArgs e)
        {
        }
        private void OnSave_Click(object sender, RoutedEventArgs e)
        {
            var horz = scrollviewer.HorizontalOffset;
            var vert = scrollviewer.VerticalOffset;

            // Scrolling to the origin and forcing scale 1 makes the bitmap cover the grid at its
            // unscaled size. The saved offsets and scale are put back after the dialog, whether or
            // not a file was chosen.
            scrollviewer.ScrollToHorizontalOffset(0);
            scrollviewer.ScrollToVerticalOffset(0);

            ViewModel.VolcanoPlotViewModel viewModel = DataContext as ViewModel.VolcanoPlotViewModel;

            float userScale = viewModel.ScaleValue;
            viewModel.ScaleValue = 1;

            Microsoft.Win32.SaveFileDialog sfd = new Microsoft.Win32.SaveFileDialog();
            sfd.FileName = "Untitled";
            sfd.Filter =
                "PNG(*.png)|*.png" +
                "|JPEG(*.jpg,*.jpeg)|*.jpg;*.jpeg" +
                "|Gif (*.gif)|*.gif" +
                "|Bitmap(*.bmp)|*.bmp" +
                "|All files (*.*)|*.*";

            if (sfd.ShowDialog() == true)
                Save(grid, sfd.FileName);

            viewModel.ScaleValue = userScale;
            scrollviewer.ScrollToHorizontalOffset(horz);
            scrollviewer.ScrollToVerticalOffset(vert);
        }
        private void OnPrint_Click(object sender, RoutedEventArgs e)
        {
            scatterchart.Print(System.Windows.HorizontalAlignment.Left,
                    System.Windows.VerticalAlignment.Top,
                    new Thickness(5, 5, 5, 5), false, true);
        }

        private void OnUpdatedGraph_Click(object sender, RoutedEventArgs e)
        {
            GeneSelectorAllRemove();
            ViewModel.VolcanoPlotViewModel viewModel = DataContext as ViewModel.VolcanoPlotViewModel;
            viewModel.Update();
        }
        private void Save(FrameworkElement grid, string fileName)
        {
            string ext = null;
            ext = new FileInfo(fileName).Extension.ToLower(CultureInfo.InvariantCulture);
            BitmapEncoder bitmapEncoder = null;
            // The encoder is chosen from the lower-cased extension. The .tif, .tiff and .wdp
            // extensions are accepted even though the dialog filter does not offer them. Any other
            // extension, such as one typed under All files, is written as BMP.
            switch (ext)
            {
                case ".bmp":
                    bitmapEncoder = new BmpBitmapEncoder();
                    break;
                case ".jpg":
                case ".jpeg":
                    bitmapEncoder = new JpegBitmapEncoder();
                    break;
                case ".png":
                    bitmapEncoder = new PngBitmapEncoder();
                    break;
                case ".gif":
                    bitmapEncoder = new GifBitmapEncoder();
                    break;
                case ".tif":
                case ".tiff":
                    bitmapEncoder = new TiffBitmapEncoder();
                    break;
                case ".wdp":
                    bitmapEncoder = new WmpBitmapEncoder();
                    break;
                default:
                    bitmapEncoder = new BmpBitmapEncoder();
                    break;
            }
            if (grid != null)
            {
                // The bitmap size is the element's layout size truncated to whole pixels at 96
                // DPI; for example, 640.7 by 480.2 becomes 640 by 480.
                RenderTargetBitmap renderBitmap = new RenderTargetBitmap((int)grid.ActualWidth, (int)grid.ActualHeight,
                96, 96, PixelFormats.Pbgra32);
                renderBitmap.Render(grid);
                bitmapEncoder.Frames.Add(BitmapFrame.Create(renderBitmap));
                // create file
                using (Stream fs = File.Create(fileName))
                {
                    bitmapEncoder.Save(fs);
                    fs.Close();
                }
            }
        }
        private void OnSelectionChanged(object sender, ChartSelectionChangedEventArgs e)
        {
            ViewModel.VolcanoPlotViewModel viewModel = DataContext as ViewModel.VolcanoPlotViewModel;
            // Only data-point selections that carry both a series and a segment reach the view
            // model.
            if (e.IsDataPointSelection)
            {
                if (e.SelectedSeries != null && (e.SelectedSegment != null))
                    viewModel?.SelectedSegment(sender, e);
            }
        }
        private void OnContextMenu_Click(object sender, RoutedEventArgs e)
        {
            // Menu items are told apart by the Name set in markup.
            string name = (e.OriginalSource as MenuItem).Name;
            switch (name)
            {
                case "Selector":
                    break;
                case "DeleteAll":
                    GeneSelectorAllRemove();
                    break;
            }
        }
        private void GeneSelectorAllRemove()
        {
            scatterchart.Annotations.Clear();
        }
        private void AnnotationDelete(string gene)
        {
            // Removes the matching text annotation and the one just before it. The first RemoveAt
            // drops index i-1, which shifts the match down into i-1 for the second call. For [A,
            // labelX, B, labelY], deleting labelY removes B and labelY. Text is compared
            // case-sensitively, and only the first match is removed.
            for (var i = 0; i < scatterchart.Annotations.Count; i++)
            {
                if (scatterchart.Annotations[i].Text.Equals(gene))
                {
                    scatterchart.Annotations.RemoveAt(i - 1);
                    scatterchart.Annotations.RemoveAt(i - 1);
                    break;
                }
            }

        }
        private void OnAnnotationDelete_Click(object sender, RoutedEventArgs e)
        {
            Debug.WriteLine("DeleteCommand");
            MenuItem menu = sender as MenuItem;
            // The menu item's DataContext is expected to hold the label text of the gene.
            AnnotationDelete((string)menu.DataContext);
        }
        private void OnAddCommand(object sender, RoutedEventArgs e)
        {
            Debug.WriteLine("AddCommand");

            ViewModel.VolcanoPlotViewModel viewModel = DataContext as ViewModel.VolcanoPlotViewModel;
            string[] rowDelimiter = { "\r\n" };
            // Entries are one per line, split on CRLF, and blank lines are dropped; a list
            // separated only by LF stays a single entry.
            string[] genes = viewModel.GeneSelectList.Split(rowDelimiter, System.StringSplitOptions.RemoveEmptyEntries);

            var foundValidGene = 0;
            foreach (string gene in genes)
            {
                // Each entry whose Selected2 result is nonzero is passed to Selected. The message
                // appears only when no entry gave a nonzero result.
                if (viewModel?.Selected2(scatterchart, gene) != 0)
                {
                    foundValidGene = 1;
                    viewModel?.Selected(scatterchart, gene);
                }
            }
            if (foundValidGene == 0)
            {
                MessageBox.Show("Please use [ID] number.");
            }
        }
        /// <summary>
        /// The list holds [ID] numbers, as for Add: the 1-based row of the gene. Each ID's label
        /// shows its gene symbol, or the ID where the symbol is empty; other text is matched as a
        /// label. Only those labels are deleted.
        /// </summary>
        private void OnDeleteCommand(object sender, RoutedEventArgs e)
        {
            Debug.WriteLine("DeleteCommand");
            ViewModel.VolcanoPlotViewModel viewModel = DataContext as ViewModel.VolcanoPlotViewModel;
            string[] rowDelimiter = { "\r\n" };
            string[] genes = viewModel.GeneSelectList.Split(rowDelimiter, System.StringSplitOptions.RemoveEmptyEntries);

            var report = Globals.ExDEGAAddIn.CurrentReport;
            var rows = report.GetDataTable().Rows;
            int id;
            foreach (string gene in genes)
            {
                var label = gene;
                // For example, with 10 rows, entry 3 reads the symbol column of row index 2.
                // Entries 0 or 11, or non-numeric text, are used unchanged as the label.
                if (int.TryParse(gene, out id) && id >= 1 && id <= rows.Count)
                {
                    var symbol = rows[id - 1][report.GetGeneSymbol()] as string;
                    label = String.IsNullOrEmpty(symbol) ? gene : symbol;
                }
                AnnotationDelete(label);
            }
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // When both fields are null, the handlers are not attached yet. Later Loaded events,
            // such as after the control is re-parented, skip this block.
            if (upbutton == null && downbutton == null)
            {
                upbutton = pValue.Template.FindName("upbutton", pValue) as RepeatButton;
                downbutton = pValue.Template.FindName("downbutton", pValue) as RepeatButton;
                if (upbutton != null) upbutton.PreviewMouseDown += upbutton_PreviewMouseDown;
                // Both buttons share one handler, which tells them apart by Name.
                if (downbutton != null) downbutton.PreviewMouseDown += upbutton_PreviewMouseDown;
            }
        }

        private void upbutton_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            ViewModel.VolcanoPlotViewModel viewModel = DataContext as ViewModel.VolcanoPlotViewModel;
            RepeatButton btn = sender as RepeatButton;
            // Ascending ladder of p-value thresholds that the spinner moves through.
            List<float> pValueSteps = new List<float>(new float[] { 0.001f, 0.005f, 0.01f, 0.05f, 0.1f, 0.5f, 1 });


            if (btn.Name == "upbutton")
            {
                // The nearest entry above or below is taken, so a value between entries, e.g. 0.03,
                // goes up to 0.05 and down to 0.01.
                var index = pValueSteps.FindIndex(v => v > viewModel.pValue);
                // At 1 or above, no entry is larger, so FindIndex returns -1 and the value is held
                // at the top entry, 1.
                index = index < 0 ? pValueSteps.Count - 1 : index;
                viewModel.pValue = pValueSteps[index];
            }
            else
            {
                var index = pValueSteps.FindLastIndex(v => v < viewModel.pValue);
                // At or below 0.001, no entry is smaller, so FindLastIndex returns -1 and the
                // value is clamped to 0.001.
                index = Math.Max(index, 0);
                viewModel.pValue = pValueSteps[index];
            }
        }
    }
}

/*
 * Code-behind for a view holding three sets of pie and bar charts, plain, _CT and _HVG, that keeps
 * chart selections and the view model in step. Bar and pie selection handlers first clear
 * competing selections through the series' SelectedIndex, then pass the chosen segment to the
 * matching GeneCategoryPlotViewModel method. While the control is loaded, the report's gene group
 * and data filter view models are disabled, and unloading enables them again. A save menu item
 * picks a chart element by its Name, asks for a file path, and renders that element into an image
 * whose encoder is chosen from the file extension.
 */
using ExcelAddIn1.ViewModel;
using Microsoft.Win32;
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

using Microsoft.Office.Interop.Excel;
using Application = Microsoft.Office.Interop.Excel.Application;
using DataTable = System.Data.DataTable;

using Image = System.Windows.Controls.Image;
using Line = Microsoft.Office.Interop.Excel.Line;
using MenuItem = System.Windows.Controls.MenuItem;

using Syncfusion.UI.Xaml.Charts;

namespace ExcelAddIn1.Control
{
    /// <summary>
    /// GeneCategoryPlot.xaml の相互作用ロジック
    /// </summary>
    public partial class GeneCategoryPlot : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public GeneCategoryPlot()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 棒グラフ選択変更
        /// </summary>
        /// <param name="sender">SfChart</param>
        /// <param name="e">ChartSelectionChangeEventArgs</param>
        private void OnBarChart_SelectionChanged(object sender, ChartSelectionChangedEventArgs e)
        {
            // When DataContext is not a GeneCategoryPlotViewModel, viewModel is null, so the ?.
            // calls below do nothing while the chart selections are still cleared.
            var viewModel = DataContext as GeneCategoryPlotViewModel;

            // データポイント選択かつシリーズ選択の時
            if (e.IsDataPointSelection && e.SelectedSeries != null)
            {
                // pie chartの選択解除
                this.pieSeries.SelectedIndex = -1;

                //  選択データポイントがup-significant
                if (e.SelectedSeries.Label == "% Up Significant")
                {
                    //  down chartの選択解除
                    this.DownColumn.SelectedIndex = -1;
                    // The series is recognised only by its Label text. An Up pick clears the Down
                    // series of all three chart sets and hands the same segment to all three Up
                    // methods, so one click drives every set.
                    viewModel?.BarChart_UpSelected(e.SelectedSegment);

                    //  down chartの選択解除
                    this.DownColumn_CT.SelectedIndex = -1;
                    viewModel?.BarChart_UpSelected2(e.SelectedSegment);

                    //  down chartの選択解除
                    this.DownColumn_HVG.SelectedIndex = -1;
                    viewModel?.BarChart_UpSelected3(e.SelectedSegment);

                    // Debug.WriteLine is conditional on DEBUG, so this trace is dropped from
                    // release builds.
                    Debug.WriteLine("Up");
                }
                //  選択データポイントがdown-significant
                else if (e.SelectedSeries.Label == "% Down Significant")
                {
                    //  Up chartの選択解除
                    this.UpColumn.SelectedIndex = -1;
                    // Mirror of the Up branch: every Up series is cleared and the segment goes to
                    // the three Down methods in turn.
                    viewModel?.BarChart_DownSelected(e.SelectedSegment);

                    //  Up chartの選択解除
                    this.UpColumn_CT.SelectedIndex = -1;
                    viewModel?.BarChart_DownSelected2(e.SelectedSegment);

                    //  Up chartの選択解除
                    this.UpColumn_HVG.SelectedIndex = -1;
                    viewModel?.BarChart_DownSelected3(e.SelectedSegment);

                    Debug.WriteLine("Down");
                }
                else
                {
                    //  up-downの選択解除
                    this.UpColumn.SelectedIndex = -1;
                    // Any other series label clears all six up/down series, leaving no bar
                    // selected; the pie selection was already cleared above.
                    this.DownColumn.SelectedIndex = -1;

                    this.UpColumn_CT.SelectedIndex = -1;
                    this.DownColumn_CT.SelectedIndex = -1;

                    this.UpColumn_HVG.SelectedIndex = -1;
                    this.DownColumn_HVG.SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        /// パイチャート選択変更イベントハンドラー
        /// 
        /// </summary>
        /// <param name="sender">SfChart</param>
        /// <param name="e">ChartSelectionChangeEventArgs</param>
        private void OnPieChart_SelectionChanged(object sender, ChartSelectionChangedEventArgs e)
        {
            var viewModel = DataContext as GeneCategoryPlotViewModel;

            // データポイント選択かつシリーズ選択かつセグメント選択の時
            if (e.IsDataPointSelection && e.SelectedSeries != null && e.SelectedSegment != null)
            {
                // Up chartの選択解除
                this.UpColumn.SelectedIndex = -1;
                // down chartの選択解除
                this.DownColumn.SelectedIndex = -1;

                // Only the plain Up and Down series are cleared here; the _CT and _HVG selections
                // are left as they are.
                viewModel?.PieChart_Selected(e.SelectedSegment);

                Debug.WriteLine(e.SelectedSegment.Item.ToString());
            }
        }
        private void OnPieChart_SelectionChanged2(object sender, ChartSelectionChangedEventArgs e)
        {
            var viewModel = DataContext as GeneCategoryPlotViewModel;

            // データポイント選択かつシリーズ選択かつセグメント選択の時
            if (e.IsDataPointSelection && e.SelectedSeries != null && e.SelectedSegment != null)
            {
                // Up chartの選択解除
                this.UpColumn_CT.SelectedIndex = -1;
                // down chartの選択解除
                this.DownColumn_CT.SelectedIndex = -1;

                // Same flow for the _CT set: only UpColumn_CT and DownColumn_CT are cleared before
                // the view model is told.
                viewModel?.PieChart_Selected2(e.SelectedSegment);

                Debug.WriteLine(e.SelectedSegment.Item.ToString());
            }
        }
        private void OnPieChart_SelectionChanged3(object sender, ChartSelectionChangedEventArgs e)
        {
            var viewModel = DataContext as GeneCategoryPlotViewModel;

            // データポイント選択かつシリーズ選択かつセグメント選択の時
            if (e.IsDataPointSelection && e.SelectedSeries != null && e.SelectedSegment != null)
            {
                // Up chartの選択解除
                this.UpColumn_HVG.SelectedIndex = -1;
                // down chartの選択解除
                this.DownColumn_HVG.SelectedIndex = -1;

                // Same flow for the _HVG set, clearing only UpColumn_HVG and DownColumn_HVG.
                viewModel?.PieChart_Selected3(e.SelectedSegment);

                Debug.WriteLine(e.SelectedSegment.Item.ToString());
            }
        }

        /// <summary>
        /// ロードイベントハンドラー
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // 遺伝子群TreeViewの選択可否フラグをオフにする。
            Globals.ExDEGAAddIn.CurrentReport.UserInfo.GeneGroupViewModel.IsEnabled = false;
            // データフィルター偏選択可否フララをオフにする。
            Globals.ExDEGAAddIn.CurrentReport.UserInfo.DataFilterViewModel.IsEnabled = false;
        }

        /// <summary>
        /// アンロードイベントハンドラー
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // 遺伝子群TreeViewの選択可否フラグをオンにする。
            Globals.ExDEGAAddIn.CurrentReport.UserInfo.GeneGroupViewModel.IsEnabled = true;
            // データフィルター偏選択可否フララをオンにする。
            Globals.ExDEGAAddIn.CurrentReport.UserInfo.DataFilterViewModel.IsEnabled = true;
        }

        /// <summary>
        /// 保存イベントハンドラー
        /// </summary>
        /// <param name="sender">メニューアイテム</param>
        /// <param name="e">RoutedEventArgs</param>
        private void OnSave(object sender, RoutedEventArgs e)
        {
            // The action is chosen by the Name of the MenuItem that raised the event, not by the
            // sender.
            var menuItem = e.OriginalSource as MenuItem;
            var name = menuItem.Name;

            // Names without a suffix map to the _HVG elements, suffix 2 maps to _CT and suffix 3
            // maps to the unsuffixed charts; an unmatched name saves nothing.
            switch (name)
            {
                case "PieSave": { PiePlotSave(PieGraph_HVG); } break;
                case "BarSave": { BarPlotSave(BarGraph_HVG); } break;
                case "PieSave2": { PiePlotSave(PieGraph_CT); } break;
                case "BarSave2": { BarPlotSave(BarGraph_CT); } break;
                case "PieSave3": { PiePlotSave(PieGraph); } break;
                case "BarSave3": { BarPlotSave(BarGraph); } break;
            }
        }

        /// <summary>
        /// ParをPNGファイルに保存する。
        /// </summary>
        private void PiePlotSave(FrameworkElement graph)
        {
            // The chosen filter index is never read, so the image format comes only from the
            // extension in the file name. Cancelling the dialog returns without writing anything.
            var saveFileDialog = new SaveFileDialog() { FileName = "Untitled", Filter = "PNG(*.png)|*.png|" + "JPEG(*.jpg,*.jpeg)|*.jpg;*.jpeg|" + "Gif (*.gif)|*.gif|" + "Bitmap(*.bmp)|*.bmp|" + "All files (*.*)|*.*" };
            if (saveFileDialog.ShowDialog() == true)
            {
                Save(graph, saveFileDialog.FileName);
            }
        }
        /// <summary>
        /// Same dialog and flow as PiePlotSave; the two differ only by name.
        /// </summary>
        private void BarPlotSave(FrameworkElement graph)
        {
            var saveFileDialog = new SaveFileDialog() { FileName = "Untitled", Filter = "PNG(*.png)|*.png|" + "JPEG(*.jpg,*.jpeg)|*.jpg;*.jpeg|" + "Gif (*.gif)|*.gif|" + "Bitmap(*.bmp)|*.bmp|" + "All files (*.*)|*.*" };
            if (saveFileDialog.ShowDialog() == true)
            {
                Save(graph, saveFileDialog.FileName);
            }
        }

        /// <summary>
        /// ファイル保存
        /// </summary>
        /// <param name="grid">Grid</param>
        /// <param name="fileName">ファイル名</param>
        private void Save(FrameworkElement grid, string fileName)
        {
            string extension = null;
            // The extension is lower-cased with the invariant culture, so "Chart.PNG" yields
            // ".png" and matches the cases below.
            extension = new FileInfo(fileName).Extension.ToLower(System.Globalization.CultureInfo.InvariantCulture);
            BitmapEncoder encoder = null;

            switch (extension)
            {
                case ".bmp": encoder = new BmpBitmapEncoder(); break;
                case ".jpg":
                case ".jpeg": encoder = new JpegBitmapEncoder(); break;
                case ".png": encoder = new PngBitmapEncoder(); break;
                case ".gif": encoder = new GifBitmapEncoder(); break;
                case ".tif":
                case ".tiff": encoder = new TiffBitmapEncoder(); break;
                case ".wdp": encoder = new WmpBitmapEncoder(); break;
                // Any other extension, or none, still gets BMP bytes under the given name; for
                // example "chart.txt" holds a bitmap.
                default: encoder = new BmpBitmapEncoder(); break;
            }

            // With a null element no file is created, since File.Create is only reached inside
            // this block.
            if (grid != null)
            {
                // The element's actual size is truncated to whole pixels at 96 DPI, one pixel per
                // device-independent unit; an element 400.7 by 300.2 becomes a 400 by 300 image.
                RenderTargetBitmap rendertargetbitmap = new RenderTargetBitmap((int)grid.ActualWidth, (int)grid.ActualHeight, 96, 96, PixelFormats.Pbgra32);
                rendertargetbitmap.Render(grid);

                encoder.Frames.Add(BitmapFrame.Create(rendertargetbitmap));
                // File.Create replaces an existing file of the same name before the single frame
                // is encoded into it.
                using (Stream stream = File.Create(fileName)) { encoder.Save(stream); stream.Close(); }
            }
        }
    }
}

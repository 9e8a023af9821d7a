using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace ExcelAddIn1.Controls
{
    /// <summary>
    /// VennGraph_4: the four-sample counterpart of VennGraph_3, regions A to ABCD.
    /// </summary>
    public partial class VennGraph_4 : UserControl, IVennGraphController
    {
        private static readonly string[] Regions = { "A", "B", "C", "D", "AB", "AC", "AD", "BC", "BD", "CD", "ABC", "ABD", "ACD", "BCD", "ABCD" };

        private IVennDiagramModel model;
        private Shape selectRegion;

        /// <summary>
        /// Lays one transparent path over each region, named "Region" + its key like VennGraph_3's
        /// shapes: the ellipses of the key intersected, the others cut away. A right click on a
        /// single-sample region opens cmMenuA, on an overlap cmMenuB, on the background cmMenu.
        /// </summary>
        public VennGraph_4()
        {
            this.InitializeComponent();
            mBackground.MouseRightButtonUp += (s, e) => OpenMenu("cmMenu", null);
            var sets = new[] { SetA, SetB, SetC, SetD };
            foreach (var key in Regions)
            {
                Geometry geometry = sets["ABCD".IndexOf(key[0])].Data;
                for (int i = 0; i < 4; i++)
                    geometry = Geometry.Combine(geometry, sets[i].Data, key.Contains("ABCD"[i]) ? GeometryCombineMode.Intersect : GeometryCombineMode.Exclude, null);
                var region = new Path { Name = "Region" + key, Data = geometry, Fill = Brushes.Transparent };
                region.MouseRightButtonUp += (s, e) => OpenMenu(key.Length == 1 ? "cmMenuA" : "cmMenuB", region);
                Four.Children.Add(region);
            }
        }

        /// <summary>
        /// Region labels by key: sample name and Up/Dn counts, overlaps with Contra.
        /// </summary>
        public Dictionary<string, string> Counts { get; } = new Dictionary<string, string>();

        public string Legend { get; private set; }

        /// <summary>
        /// Fills the labels from the model, which needs four sample names.
        /// </summary>
        public void SetModel(IVennDiagramModel model)
        {
            this.model = model;
            Legend = string.Join("\n", model.SampleNames.Select((name, i) => "ABCD"[i] + " - " + name));
            foreach (var key in Regions)
            {
                Counts[key] = (key.Length == 1 ? model.SampleNames["ABCD".IndexOf(key)] + "\n" : "")
                    + "Up " + model.GetUpCount(key) + "\nDn " + model.GetDnCount(key)
                    + (key.Length == 1 ? "" : "\nContra " + model.GetContraCount(key));
            }
            // Bound only now: these properties raise no change notice.
            this.DataContext = this;
        }

        /// <summary>
        /// Filters the report by the genes of every region, as the background "All" item does.
        /// </summary>
        public void FilterAllRegionGenes()
        {
            Globals.ExDEGAAddIn.CurrentReport.FilterWithKey(model.GetAllGenes("").ToArray(), true);
        }

        private void OpenMenu(string key, Shape region)
        {
            (this.FindResource(key) as ContextMenu).IsOpen = true;
            selectRegion = region;
        }

        private void OnUp_Click(object sender, RoutedEventArgs e) => FilterRegion(model.GetUpGenes);

        private void OnDn_Click(object sender, RoutedEventArgs e) => FilterRegion(model.GetDnGenes);

        private void OnContra_Click(object sender, RoutedEventArgs e) => FilterRegion(model.GetContraGenes);

        private void OnAll_Click(object sender, RoutedEventArgs e)
        {
            if (selectRegion == null)
                FilterAllRegionGenes();
            else
                FilterRegion(model.GetAllGenes);
        }

        /// <summary>
        /// Clears the GO and sample selections, filters the report to the region's genes and keeps
        /// them as FindIDS.
        /// </summary>
        private void FilterRegion(Func<string, List<string>> regionGenes)
        {
            if (selectRegion == null) return;

            Globals.ExDEGAAddIn.GetGOTool("").SelectGOClear();
            Globals.ExDEGAAddIn.GetAnalysisTool("").UnSelectSample();

            var genes = regionGenes(selectRegion.Name.Remove(0, "Region".Length));
            Globals.ExDEGAAddIn.CurrentReport.FilterWithKey(genes.ToArray(), true);
            Globals.ExDEGAAddIn.CurrentReport.UserInfo.FindIDS = genes;
        }

        private void OnSaveGraphWithImage(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog.Filter = "Image Files (*.jpg)|*.jpg";
            saveFileDialog.RestoreDirectory = true;

            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                using (System.IO.Stream fs = saveFileDialog.OpenFile())
                {
                    RenderTargetBitmap renderBitmap = new RenderTargetBitmap((int)this.ActualWidth, (int)this.ActualHeight, 96d, 96d, PixelFormats.Pbgra32);
                    renderBitmap.Render(this);
                    renderBitmap.Freeze();

                    JpegBitmapEncoder bitmapEncoder = new JpegBitmapEncoder();
                    bitmapEncoder.Frames.Add(BitmapFrame.Create(renderBitmap));
                    bitmapEncoder.Save(fs);
                }
            }
        }
    }
}

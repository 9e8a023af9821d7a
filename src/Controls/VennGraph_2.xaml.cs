/*
 * Shows a two-set Venn diagram and filters the current report by diagram region. SetModel copies
 * sample names and per-region counts from the model into plain properties, then makes the control
 * its own DataContext. A right-click on the background or a region opens a resource context menu
 * and records the clicked shape in selectRegion, or null for the background. Each menu item
 * handler turns that shape's name into a region key, fetches a gene list from the model and passes
 * it to the report filter, so SetModel must run before any menu is used.
 */
#pragma warning disable 1591

namespace ExcelAddIn1.Controls {
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Shapes;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// VennGraph_2
    /// </summary>
    public partial class VennGraph_2 : System.Windows.Controls.UserControl, Controls.IVennGraphController {
        
        /// <summary>
        /// Assigned only in SetModel; every filter handler dereferences it, so a menu action before
        /// SetModel throws a null reference exception.
        /// </summary>
        private IVennDiagramModel model;
        /// <summary>
        /// Shape hit by the last right-click, or null after a background right-click. With null,
        /// OnAll_Click filters the whole diagram and the other item handlers return without acting.
        /// </summary>
        private System.Windows.Shapes.Shape selectRegion;

        public VennGraph_2() {
            
            this.InitializeComponent();
            // Regions A and B share menu cmMenuA, the overlap AB gets cmMenuB, and the
            // background's menu cmMenu clears the selection.
            mBackground.MouseRightButtonUp += new MouseButtonEventHandler(OnOpenMenu);
            RegionA.MouseRightButtonUp += new MouseButtonEventHandler(OnOpenMenuA);
            RegionB.MouseRightButtonUp += new MouseButtonEventHandler(OnOpenMenuA);
            RegionAB.MouseRightButtonUp += new MouseButtonEventHandler(OnOpenMenuB);
        }

        /// <summary>
        /// Indexes SampleNames[0] and [1], so the model must supply at least two names. A title
        /// gets a letter prefix (name X becomes "A - X"), while SampleAName keeps the bare name.
        /// </summary>
        public void SetModel(IVennDiagramModel model)
        {
            this.model = model;

            // Title Sample

            TSampleA = "A - " + model.SampleNames[0];
            TSampleB = "B - " + model.SampleNames[1];

            // C and D titles are collapsed and their text is never set.
            TSampleAVisibility =  Visibility.Visible;
            TSampleBVisibility =  Visibility.Visible;
            TSampleCVisibility =  Visibility.Collapsed;
            TSampleDVisibility =  Visibility.Collapsed;
             
            

            SampleAName = model.SampleNames[0];
            SampleBName = model.SampleNames[1];


            // Group A

            A_UpCount =  model.GetUpCount("A").ToString();
            // The keys "A", "B" and "AB" are the same strings the menu handlers derive from the
            // region shape names.
            A_DnCount = model.GetDnCount("A").ToString();
            
            
            // Group B

            B_UpCount = model.GetUpCount("B").ToString();
            B_DnCount = model.GetDnCount("B").ToString();


            // Group AB

            AB_UpCount = model.GetUpCount("AB").ToString();
            AB_DnCount = model.GetDnCount("AB").ToString();
            // Only the overlap region gets a contradictory count.
            AB_ContraCount = model.GetContraCount("AB").ToString();
            // Bound only now: these properties raise no change notice.
            this.DataContext = this;


        }

        /// <summary>
        /// Uses the same empty key as the background branch of OnAll_Click. Unlike the region
        /// branches, it neither clears the GO and sample selections nor updates FindIDS.
        /// </summary>
        public void FilterAllRegionGenes()
        {
            var genes = model.GetAllGenes("");
            Globals.ExDEGAAddIn.CurrentReport.FilterWithKey(genes.ToArray(), true);

        }

        public string TSampleA { get; set; }
        public string  TSampleB { get; set; }
        public string TSampleC { get; set; }
        public string TSampleD { get; set; }
        public Visibility TSampleAVisibility { get; set; }
        public Visibility TSampleBVisibility { get; set; }
        public Visibility TSampleCVisibility { get; set; }
        public Visibility TSampleDVisibility { get; set; }
        public string SampleAName { get; set; }
        public string SampleBName { get; set; }

        /// <summary>
        /// Counts are held as strings already formatted by SetModel through ToString.
        /// </summary>
        public string A_UpCount { get; set; }
        public string A_DnCount { get; set; }

        public string B_UpCount { get; set; }
        public string B_DnCount { get; set; }

        public string AB_UpCount { get; set; }
        public string AB_DnCount { get; set; }
        public string AB_ContraCount { get; set; }

        /// <summary>
        /// Opens the background menu and clears selectRegion, so a later All click filters by the
        /// empty key instead of a region.
        /// </summary>
        private void OnOpenMenu(object sender,
               MouseButtonEventArgs e)
        {
            var contextMenu = this.FindResource("cmMenu")
                              as ContextMenu;
            contextMenu.PlacementTarget = sender as Button;
            contextMenu.IsOpen = true;
            selectRegion = null;
        }

        /// <summary>
        /// Serves both single-set regions; storing the sender shape lets the item handlers recover
        /// the clicked region from its name.
        /// </summary>
        private void OnOpenMenuA(object sender,
               MouseButtonEventArgs e)
        {
            var contextMenu = this.FindResource("cmMenuA")
                              as ContextMenu;
            contextMenu.PlacementTarget = sender as Button;
            contextMenu.IsOpen = true;
            selectRegion = sender as System.Windows.Shapes.Shape;
        }

        /// <summary>
        /// Same as OnOpenMenuA but opens cmMenuB, used for the overlap region.
        /// </summary>
        private void OnOpenMenuB(object sender,
               MouseButtonEventArgs e)
        {
            var contextMenu = this.FindResource("cmMenuB")
                              as ContextMenu;
            contextMenu.PlacementTarget = sender as Button;
            contextMenu.IsOpen = true;
            selectRegion = sender as System.Windows.Shapes.Shape;
        }

        /// <summary>
        /// Clears the GO and sample selections in the other tools first. It then drops the first
        /// "region".Length (6) characters of the shape name, so "RegionAB" gives "AB"; only the
        /// literal's length matters, not its case. The GetUpGenes list filters the report and is
        /// kept in UserInfo.FindIDS.
        /// </summary>
        private void OnUp_Click(object sender, RoutedEventArgs e)
        {
            if (selectRegion == null) return;

            Globals.ExDEGAAddIn.GetGOTool("").SelectGOClear();
            Globals.ExDEGAAddIn.GetAnalysisTool("").UnSelectSample();

            var name = selectRegion.Name.Remove(0, "region".Length);
            var genes = model.GetUpGenes(name);
            Globals.ExDEGAAddIn.CurrentReport.FilterWithKey(genes.ToArray(), true);

            Globals.ExDEGAAddIn.CurrentReport.UserInfo.FindIDS = genes;

        }

        /// <summary>
        /// Same steps as OnUp_Click, using the list from GetContraGenes; a null selection does
        /// nothing.
        /// </summary>
        private void OnContra_Click(object sender, RoutedEventArgs e)
        {
            if (selectRegion == null) return;

            Globals.ExDEGAAddIn.GetGOTool("").SelectGOClear();
            Globals.ExDEGAAddIn.GetAnalysisTool("").UnSelectSample();

            var name = selectRegion.Name.Remove(0, "region".Length);
            var genes = model.GetContraGenes(name);
            Globals.ExDEGAAddIn.CurrentReport.FilterWithKey(genes.ToArray(), true);

            Globals.ExDEGAAddIn.CurrentReport.UserInfo.FindIDS = genes;

        }

        /// <summary>
        /// Same steps as OnUp_Click, using GetDnGenes.
        /// </summary>
        private void OnDn_Click(object sender, RoutedEventArgs e)
        {
            if (selectRegion == null) return;

            Globals.ExDEGAAddIn.GetGOTool("").SelectGOClear();
            Globals.ExDEGAAddIn.GetAnalysisTool("").UnSelectSample();

            var name = selectRegion.Name.Remove(0, "region".Length);
            var genes = model.GetDnGenes(name);
            Globals.ExDEGAAddIn.CurrentReport.FilterWithKey(genes.ToArray(), true);

            Globals.ExDEGAAddIn.CurrentReport.UserInfo.FindIDS = genes;

        }

        /// <summary>
        /// With no region selected, it filters by the empty key without clearing other selections
        /// or setting FindIDS. With a region, it follows the OnUp_Click steps using GetAllGenes for
        /// that region's key.
        /// </summary>
        private void OnAll_Click(object sender, RoutedEventArgs e)
        {
            if (selectRegion == null)
            {
                Globals.ExDEGAAddIn.CurrentReport.FilterWithKey(model.GetAllGenes("").ToArray(), true);

            }
            else
            {
                Globals.ExDEGAAddIn.GetGOTool("").SelectGOClear();
                Globals.ExDEGAAddIn.GetAnalysisTool("").UnSelectSample();

                var name = selectRegion.Name.Remove(0, "region".Length);
                var genes = model.GetAllGenes(name);
                Globals.ExDEGAAddIn.CurrentReport.FilterWithKey(genes.ToArray(), true);

                Globals.ExDEGAAddIn.CurrentReport.UserInfo.FindIDS = genes;
            }

        }

        /// <summary>
        /// Renders the control at its current laid-out size into a 96-DPI bitmap and writes it as
        /// JPEG to the chosen file; cancelling the dialog does nothing.
        /// </summary>
        private void OnSaveGraphWithImage(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog.Filter = "Image Files (*.jpg)|*.jpg";
            saveFileDialog.RestoreDirectory = true;

            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Stream fs = saveFileDialog.OpenFile();
                if (fs != null)
                {
                    // The cast truncates fractional layout sizes, so 300.7 becomes 300 pixels.
                    int width = (int)this.ActualWidth;
                    int height = (int)this.ActualHeight;

                    RenderTargetBitmap renderBitmap = new RenderTargetBitmap(width, height, 96d, 96d, PixelFormats.Pbgra32);
                    renderBitmap.Render(this);
                    // Freezing makes the bitmap read-only before it is wrapped in a frame for the
                    // encoder.
                    renderBitmap.Freeze();

                    JpegBitmapEncoder bitmapEncoder = new JpegBitmapEncoder();
                    bitmapEncoder.Frames.Add(BitmapFrame.Create(renderBitmap));
                    bitmapEncoder.Save(fs);



                    fs.Close();
                }
            }
        }
    }
}

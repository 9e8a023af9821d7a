/*
 * Shows a three-set Venn diagram with seven regions and filters the current report by the region
 * the user picks. SetModel reads three sample names and the up, down and contradictory counts for
 * each region key from the model into plain properties, then binds the control to itself.
 * Right-clicking the background or a region opens one of three resource menus and stores the
 * clicked shape in selectRegion, or null for the background. The item handlers strip a
 * fixed-length prefix from that shape's name to get a key such as "BC" or "ABC", ask the model for
 * the matching genes and filter the report. Any menu action before SetModel fails on the null
 * model.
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
    /// VennGraph_3
    /// </summary>
    public partial class VennGraph_3 : System.Windows.Controls.UserControl, IVennGraphController {
        
        /// <summary>
        /// Set only by SetModel and dereferenced by every filter handler.
        /// </summary>
        private IVennDiagramModel model;
        /// <summary>
        /// Last right-clicked region shape. Null after a background right-click, which OnAll_Click
        /// treats as the whole diagram and the other item handlers treat as nothing to do.
        /// </summary>
        private System.Windows.Shapes.Shape selectRegion;
        
        public VennGraph_3() {
            this.InitializeComponent();
            // The background uses cmMenu, which resets the selection.
            mBackground.MouseRightButtonUp += new MouseButtonEventHandler(OnOpenMenu);
            RegionA.MouseRightButtonUp += new MouseButtonEventHandler(OnOpenMenuA);
            RegionB.MouseRightButtonUp += new MouseButtonEventHandler(OnOpenMenuA);
            // The single-set regions A, B and C all share cmMenuA.
            RegionC.MouseRightButtonUp += new MouseButtonEventHandler(OnOpenMenuA);
            // All overlaps, including the triple ABC, share cmMenuB.
            RegionAB.MouseRightButtonUp += new MouseButtonEventHandler(OnOpenMenuB);
            RegionAC.MouseRightButtonUp += new MouseButtonEventHandler(OnOpenMenuB);
            RegionBC.MouseRightButtonUp += new MouseButtonEventHandler(OnOpenMenuB);
            RegionABC.MouseRightButtonUp += new MouseButtonEventHandler(OnOpenMenuB);

        }

        /// <summary>
        /// Indexes SampleNames[0] to [2], so the model must supply at least three names.
        /// </summary>
        public void SetModel(IVennDiagramModel model)
        {
            this.model = model;

            TSampleA = "A - " + model.SampleNames[0];
            TSampleB = "B - " + model.SampleNames[1];
            TSampleC = "C - " + model.SampleNames[2];
            TSampleAVisibility =  Visibility.Visible;
            TSampleBVisibility =  Visibility.Visible;
            TSampleCVisibility = Visibility.Visible;
            // Only the D title is collapsed; its text is never set.
            TSampleDVisibility =  Visibility.Collapsed;

            // Title Sample
            SampleAName = model.SampleNames[0];
            SampleBName = model.SampleNames[1];
            // Bare sample names, without the letter prefix used by the titles.
            SampleCName = model.SampleNames[2];

            // Group A

            A_UpCount = model.GetUpCount("A").ToString();
            A_DnCount = model.GetDnCount("A").ToString();

            // Group B

            B_UpCount = model.GetUpCount("B").ToString();
            B_DnCount = model.GetDnCount("B").ToString();

            // Group C

            C_UpCount = model.GetUpCount("C").ToString();
            // The single-set keys get up and down counts only.
            C_DnCount = model.GetDnCount("C").ToString();
            // Group AB

            AB_UpCount = model.GetUpCount("AB").ToString();
            AB_DnCount = model.GetDnCount("AB").ToString();
            // Every overlap key, AB, AC, BC and ABC, also gets a contradictory count.
            AB_ContraCount = model.GetContraCount("AB").ToString();

            // Group AC

            AC_UpCount = model.GetUpCount("AC").ToString();
            AC_DnCount = model.GetDnCount("AC").ToString();
            AC_ContraCount = model.GetContraCount("AC").ToString();

            BC_UpCount = model.GetUpCount("BC").ToString();
            BC_DnCount = model.GetDnCount("BC").ToString();
            BC_ContraCount = model.GetContraCount("BC").ToString();

            // "ABC" is the region shared by all three sets and the longest key a region name
            // yields.
            ABC_UpCount = model.GetUpCount("ABC").ToString();
            ABC_DnCount = model.GetDnCount("ABC").ToString();
            ABC_ContraCount = model.GetContraCount("ABC").ToString();
            // Bound only now: these properties raise no change notice.
            this.DataContext = this;
        }

        /// <summary>
        /// Filters by the empty key, as the background branch of OnAll_Click does. It leaves the GO
        /// and sample selections and FindIDS unchanged.
        /// </summary>
        public void FilterAllRegionGenes()
        {
            var genes = model.GetAllGenes("");
            Globals.ExDEGAAddIn.CurrentReport.FilterWithKey(genes.ToArray(), true);
        }
        public string TSampleA  { get; set; } 
        public string  TSampleB  { get; set; }
        public string  TSampleC  { get; set; }
        public string  TSampleD  { get; set; }
        public Visibility  TSampleAVisibility{ get; set; }
        public Visibility TSampleBVisibility { get; set; }
        public Visibility  TSampleCVisibility  { get; set; }
        public Visibility TSampleDVisibility  { get; set; }
        public string SampleAName { get; set; }
        public string SampleBName { get; set; }
        public string SampleCName { get; set; }

        /// <summary>
        /// Counts are already strings produced by ToString in SetModel.
        /// </summary>
        public string A_UpCount { get; set; }
        public string A_DnCount { get; set; }

        public string B_UpCount { get; set; }
        public string B_DnCount { get; set; }

        public string  C_UpCount  { get; set; }
        public string C_DnCount { get; set; }

        public string AB_UpCount { get; set; }
        public string AB_DnCount { get; set; }
        public string AB_ContraCount { get; set; }

        public string AC_UpCount { get; set; }
        public string AC_DnCount { get; set; }
        public string AC_ContraCount { get; set; }

        public string BC_UpCount { get; set; }
        public string BC_DnCount { get; set; }
        public string BC_ContraCount { get; set; }

        public string ABC_UpCount { get; set; }
        public string ABC_DnCount { get; set; }
        public string ABC_ContraCount { get; set; }


        /// <summary>
        /// Opens the background menu and nulls selectRegion, so a later All click filters the whole
        /// diagram by the empty key.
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
        /// Shared by regions A, B and C; storing the sender lets later item clicks read its name.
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
        /// Shared by the four overlap regions; it records the sender exactly as OnOpenMenuA does
        /// but opens cmMenuB.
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
        /// Does nothing without a selected region. Otherwise it clears the GO and sample
        /// selections, filters the report with the GetUpGenes list for the region key, and stores
        /// that list in UserInfo.FindIDS.
        /// </summary>
        private void OnUp_Click(object sender, RoutedEventArgs e)
        {
            if (selectRegion == null) return;

            Globals.ExDEGAAddIn.GetGOTool("").SelectGOClear();
            Globals.ExDEGAAddIn.GetAnalysisTool("").UnSelectSample();

            // Only the length of "region" is used, so six leading characters are dropped whatever
            // their case; "RegionABC" gives "ABC".
            var name = selectRegion.Name.Remove(0, "region".Length);
            var genes = model.GetUpGenes(name);
            Globals.ExDEGAAddIn.CurrentReport.FilterWithKey(genes.ToArray(), true);

            Globals.ExDEGAAddIn.CurrentReport.UserInfo.FindIDS = genes;
            
        }

        /// <summary>
        /// Same sequence as OnUp_Click, using GetContraGenes for the region key.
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
        /// Same sequence as OnUp_Click, using GetDnGenes for the region key.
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
        /// The null branch filters by the empty key without clearing other tool selections or
        /// updating FindIDS. The region branch clears them, filters by GetAllGenes for the key, and
        /// records the list.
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
        /// Writes a JPEG snapshot of the control to a user-chosen file; nothing happens if the
        /// dialog is cancelled.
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
                    // Uses the current layout size truncated to whole pixels, so 250.9 becomes
                    // 250.
                    int width = (int)this.ActualWidth;
                    int height = (int)this.ActualHeight;

                    // The bitmap is rendered at 96 DPI in premultiplied BGRA and then frozen
                    // before encoding.
                    RenderTargetBitmap renderBitmap = new RenderTargetBitmap(width, height, 96d, 96d, PixelFormats.Pbgra32);
                    renderBitmap.Render(this);
                    renderBitmap.Freeze();

                    JpegBitmapEncoder bitmapEncoder = new JpegBitmapEncoder();
                    bitmapEncoder.Frames.Add(BitmapFrame.Create(renderBitmap));
                    bitmapEncoder.Save(fs);

                    // Closes the stream returned by OpenFile once the encoder has written the
                    // image.
                    fs.Close();
                }
            }
        }
    }
}

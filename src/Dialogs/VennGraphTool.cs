/*
 * Windows Forms window for Venn diagram analysis of one workbook. A WPF side panel
 * (VennDiagramTool2) raises OnView and OnAll, and the main area shows a VennGraph page picked by
 * sample count. While the window is open, the workbook's analysis pane is disabled and the static
 * BaseVennDiagramModel.GeneGroupList follows gene-group selections arriving through
 * ExDEGAEventManager. vennController tracks the graph page last shown and receives its models and
 * filter requests.
 */
using ExcelAddIn1.Controls;
using ExcelAddIn1.Models;
using ExcelAddIn1.TaskPane;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ExcelAddIn1.Dialogs
{
    public partial class VennGraphTool : Form
    {
        private IVennGraphController vennController;
        string bookName;
        /// <summary>
        /// name becomes the form Name, which is passed to ClosedTool on close. The text before the
        /// first '|' is the workbook name, so "Book1|Venn" gives "Book1", and a name without '|' is
        /// used whole.
        /// </summary>
        public VennGraphTool(string name)
        {
            this.InitializeComponent();
            this.Name= name;
            this.bookName = name.Split('|')[0];
        }

        

        private void OnLoad(object sender, EventArgs e)
        {
            var geneGroupPane = Globals.ExDEGAAddIn.GetGOTool(bookName);
            var analysisPane = Globals.ExDEGAAddIn.GetAnalysisTool(bookName);
            // The analysis pane stays disabled until OnFormClosed enables it again.
            analysisPane.Page.IsEnabled = false;
            this.vennDiagramTool2.OnLoaded();
            this.vennDiagramTool2.OnView += OnView;
            this.vennDiagramTool2.OnAll += OnAll;
            // The gene groups ticked in the Cat. pane reach GeneGroupList through these events.
            ExDEGAEventManager.AddGeneGroupEvent = name => OnSelectedGeneGroup(name, true);
            ExDEGAEventManager.DelGeneGroupEvent = name => OnSelectedGeneGroup(name, false);
            // AllGeneEvent empties the shared list.
            ExDEGAEventManager.AllGeneEvent = OnRemoveSelectedGeneGroup;
            // The groups ticked before this window opened count too.
            OnRemoveSelectedGeneGroup();
            // GeneGroupList is static, so it is cleared first to drop names left over from another
            // window. If the book has no report, all three lists are null and the loop adds
            // nothing. OnSelectedGeneGroup skips names that are already present.
            var groups = Globals.ExDEGAAddIn.GetReport(bookName)?.UserInfo.GeneGroupViewModel;
            var lists = new[] { groups?.GridItems, groups?.GridItems_CT, groups?.GridItems_HVG };
            foreach (var item in lists.Where(l => l != null).SelectMany(l => l).Where(i => i.IsSelected))
                OnSelectedGeneGroup(item.Name, true);
            
            // VennGraph is the first page shown, before any model exists. The as cast leaves
            // vennController null if VennGraph does not implement IVennGraphController.
            VennGraph vennGraph = new Controls.VennGraph();
            this.vennController = vennGraph as IVennGraphController;
            this.pageTransition1.TransitionType = WpfPageTransitions.PageTransitionType.Fade;
            this.pageTransition1.ShowPage(vennGraph);
        }

        /// <summary>
        /// Clearing the static list affects every user of BaseVennDiagramModel, not just this
        /// window.
        /// </summary>
        private void OnRemoveSelectedGeneGroup()
        {
            BaseVennDiagramModel.GeneGroupList.Clear();
        }

        /// <summary>
        /// When check is true, groupName is added only once; when it is false, the name is removed,
        /// and a name that isn't in the list changes nothing.
        /// </summary>
        private void OnSelectedGeneGroup(string groupName, bool check)
        {
            if (check)
            {
                if (!BaseVennDiagramModel.GeneGroupList.Contains(groupName))
                    BaseVennDiagramModel.GeneGroupList.Add(groupName);
            }
            else
            {
                BaseVennDiagramModel.GeneGroupList.Remove(groupName);
            }
        }

        /// <summary>
        /// Forwards the request to whichever graph page is current.
        /// </summary>
        private void OnAll()
        {
            this.vennController.FilterAllRegionGenes();
        }

        /// <summary>
        /// Picks the graph by SampleCount: 4 or more gives VennGraph_4, 3 gives VennGraph_3, and 2
        /// gives VennGraph_2. Below 2 no new page is shown, and the model goes to the controller
        /// already in place.
        /// </summary>
        private void OnView(IVennDiagramModel model)
        {
            if (model.SampleCount >= 4)
            {
                var graph = new Controls.VennGraph_4();
                this.pageTransition1.ShowPage(graph);
                this.vennController = graph;
            }
            else if (model.SampleCount >= 3)
            {
                var graph = new Controls.VennGraph_3();
                this.pageTransition1.ShowPage(graph);
                this.vennController = graph;
            }
            else if (model.SampleCount >= 2)
            {
                var graph = new Controls.VennGraph_2();
                this.pageTransition1.ShowPage(graph);
                this.vennController = graph;
            }
            // Runs after the new page has been shown and assigned, so the model reaches the graph
            // now on screen.
            this.vennController.SetModel(model);
        }

        

        /// <summary>
        /// Enables the analysis pane again and reports the full form Name, not bookName, to
        /// ClosedTool.
        /// </summary>
        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            var geneGroupPane = Globals.ExDEGAAddIn.GetGOTool(bookName);
            var analysisPane = Globals.ExDEGAAddIn.GetAnalysisTool(bookName);
            analysisPane.Page.IsEnabled = true;
            Globals.ExDEGAAddIn.ClosedTool(this.Name);
        }

        private void pageTransition_ChildChanged(object sender, System.Windows.Forms.Integration.ChildChangedEventArgs e)
        {

        }

        private void elementHost2_ChildChanged(object sender, System.Windows.Forms.Integration.ChildChangedEventArgs e)
        {

        }
    }
}

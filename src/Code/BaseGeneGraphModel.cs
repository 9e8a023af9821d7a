/*
 * Collects per-gene display data for a gene graph from a report. The constructor casts the report
 * to IReportGeneGraph once, and AxisYTitle and Samples read straight through that cast. AddGene
 * fills three parallel lists in step: symbols, expression values and fold changes.
 */
using Office = Microsoft.Office.Core;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Resources;
using Newtonsoft.Json;

namespace ExcelAddIn1.Code
{
    public class BaseGeneGraphModel
    {
        private IReportGeneGraph controller = null;
        public BaseReport ReportData { get; private set; }

        /// <summary>
        /// report is expected to implement IReportGeneGraph. Otherwise controller is null, and
        /// AxisYTitle, AddGene and Samples throw.
        /// </summary>
        public BaseGeneGraphModel(BaseReport report)
        {
            ReportData = report;
            controller = report as IReportGeneGraph;
        }
        public Dictionary<string, string> AxisYTitle
        {
            get
            {
                return controller.AxisYTitle;
            }
        }
        public List<string> geneSymbols = new List<string>();
        public List<string> foldchangeInfos = new List<string>();
        public List<string> expressionInfos = new List<string>();
        public void AddGene(string id)
        {
            var symbol = ReportData.GetGeneSymbolWithID(id);
            // Duplicates are checked by symbol, not by ID, so when two IDs share a symbol only the
            // first is added. The three lists stay index-aligned because they are always appended
            // together.
            if (!geneSymbols.Contains(symbol))
            {
                geneSymbols.Add(symbol);
                expressionInfos.Add(controller.GetExpressionValue(id));
                foldchangeInfos.Add(controller.GetFoldchange(id));
            }
        }
        public List<string> Samples { get { return controller.Compares; } }
    }
}

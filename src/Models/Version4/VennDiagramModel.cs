/*
 * Computes Venn-diagram regions for up to four samples from a report that implements
 * IReportVennController_3, and does nothing for any other report. Each sample gets a RegionData
 * holding its up and down ids, fetched with separate up and down fold-change thresholds and the
 * shared gene-group filter, and stored under the letters A to D in sample order. RegionData's
 * overloaded * and - operators then combine those per-sample entries into each multi-letter
 * region. Finally each single letter is replaced by its own data minus the other samples.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Dynamic;
using System.Collections;

namespace ExcelAddIn1.Models.Version4
{
    public class VennDiagramModel : BaseVennDiagramModel
    {
        public override void Make(BaseReport report,
            bool isChecked,
            string[] samples,
            float upfv_log2,
            float dnfv_log2,
            float normalizedRC,
            float pValue = float.NaN)
        {
            if (report is IReportVennController_3)
            {
                IReportVennController_3 controller = report as IReportVennController_3;
                this.sampleNames = new List<string>(samples);
                DataTable table = controller.GetDataTable();

                // Keeps only rows whose PrimaryKey value appears in UserInfo.FindIDS, the id list
                // that Report.Filter stores.
                DataView dv = table.AsEnumerable().Where(r => report.UserInfo.FindIDS.Contains(r[report.PrimaryKey])).AsDataView();
                if (isChecked)
                    report.table = dv.ToTable();

                int index = 0;
                // Four letters cap the sample count: a fifth sample makes names[index++] throw
                // IndexOutOfRangeException.
                string[] names = new string[] { "A", "B", "C", "D" };

                string key = string.Empty;
                RegionData regionData = null;
                Hashtable options;
                List<string> idList;
                foreach (string sampleName in this.sampleNames)
                {
                    regionData = new RegionData(sampleName);

                    // Values go in as boxed floats, and SingleCell's GetUp and GetDn unbox them
                    // with (float) casts, so they must stay float. Up and down lookups use the
                    // same keys but different fold-change thresholds: upfv_log2 here, dnfv_log2
                    // below.
                    options = new Hashtable();
                    options.Add("FoldChange(Log2)", upfv_log2);
                    options.Add("ReadCount(Log2)", normalizedRC);
                    options.Add("pValue", pValue);

                    idList = controller.GetUp(sampleName, GeneGroupList, GeneFilterType, options);
                    regionData.UpGene.AddRange(idList);

                    options = new Hashtable();
                    options.Add("FoldChange(Log2)", dnfv_log2);
                    options.Add("ReadCount(Log2)", normalizedRC);
                    options.Add("pValue", pValue);

                    idList = controller.GetDn(sampleName, GeneGroupList, GeneFilterType, options);
                    regionData.DnGene.AddRange(idList);

                    // Sample order fixes the letter: samples[0] becomes A, samples[1] becomes B,
                    // and so on.
                    this.regionList.Add(names[index++], regionData);
                }


                // Every combination reads the locals dataA to dataD, taken before any letter entry
                // is replaced, so all regions come from the unreduced per-sample data. With a
                // single sample no branch runs, and A keeps its full up and down lists.
                if (this.sampleNames.Count >= 4)
                {
                    RegionData dataA = this.regionList["A"];
                    RegionData dataB = this.regionList["B"];
                    RegionData dataC = this.regionList["C"];
                    RegionData dataD = this.regionList["D"];

                    this.regionList.Add("ABCD", dataA * dataB * dataC * dataD);
                    this.regionList.Add("ABC", dataA * dataB * dataC - dataD);
                    this.regionList.Add("ABD", dataA * dataB * dataD - dataC);
                    this.regionList.Add("ACD", dataA * dataC * dataD - dataB);
                    this.regionList.Add("BCD", dataB * dataC * dataD - dataA);

                    this.regionList.Add("AB", dataA * dataB - dataC - dataD);
                    this.regionList.Add("AC", dataA * dataC - dataB - dataD);
                    this.regionList.Add("AD", dataA * dataD - dataB - dataC);
                    this.regionList.Add("BC", dataB * dataC - dataA - dataD);
                    this.regionList.Add("BD", dataB * dataD - dataA - dataC);
                    this.regionList.Add("CD", dataC * dataD - dataA - dataB);

                    // The single letters already have entries from the loop, so they are replaced
                    // through the indexer, not Add, and only after the combinations are built.
                    this.regionList["A"] = dataA - dataB - dataC - dataD;
                    this.regionList["B"] = dataB - dataA - dataC - dataD;
                    this.regionList["C"] = dataC - dataA - dataB - dataD;
                    this.regionList["D"] = dataD - dataA - dataB - dataC;
                }
                else if (this.sampleNames.Count >= 3)
                {
                    RegionData dataA = this.regionList["A"];
                    RegionData dataB = this.regionList["B"];
                    RegionData dataC = this.regionList["C"];

                    // Example with three samples: AB is dataA * dataB - dataC, and A later becomes
                    // dataA - dataB - dataC.
                    this.regionList.Add("ABC", dataA * dataB * dataC);
                    this.regionList.Add("AB", dataA * dataB - dataC);
                    this.regionList.Add("AC", dataA * dataC - dataB);
                    this.regionList.Add("BC", dataB * dataC - dataA);

                    this.regionList["A"] = dataA - dataB - dataC;
                    this.regionList["B"] = dataB - dataA - dataC;
                    this.regionList["C"] = dataC - dataA - dataB;
                }
                else if (this.sampleNames.Count >= 2)
                {
                    RegionData dataA = this.regionList["A"];
                    RegionData dataB = this.regionList["B"];

                    this.regionList.Add("AB", dataA * dataB);
                    this.regionList["A"] = dataA - dataB;
                    this.regionList["B"] = dataB - dataA;
                }

                report.table = table;
            }
        }
    }
}

/*
 * Builds Venn diagram regions from two to four samples for reports exposing
 * IReportVennController_3; other report types are ignored. Each sample gets a RegionData holding
 * its up- and down-regulated genes, fetched with the inherited gene group list and filter type and
 * stored under A to D in sample order. Those entries are then combined with RegionData's * and -
 * operators into one entry per overlap, named by the letters involved. Finally the single-letter
 * entries are overwritten with each sample's remainder.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using System.Windows;
using static ExcelAddIn1.Models.BaseVennDiagramModel;

namespace ExcelAddIn1.Models.Version3
{
    public class VennDiagramModel : BaseVennDiagramModel
    {
        public override void Make(object report, string[] samples, float upfv_log2, float dnfv_log2, float normalizedRC, float pValue = float.NaN)
        {
            if (report is IReportVennController_3)
            {
                var controller = report as IReportVennController_3;
                // More than four samples are rejected before anything is stored, while fewer than
                // two are rejected only after the per-sample entries have been added.
                if (samples.Length > 4)
                {
                    MessageBox.Show("Please select min. of 2 to max. of 4.");
                    return;
                }
                sampleNames = new List<string>(samples);
                int j = 0;
                var key = new string[] { "A", "B", "C", "D" };

                RegionData rdata = null;
                Hashtable filterCondition;
                List<string> genelist;
                foreach (var sample in sampleNames)
                {
                    rdata = new RegionData(sample);
                    // Up genes use upfv_log2 and down genes use dnfv_log2, while the read-count
                    // and p-value thresholds are shared. pValue is NaN when the caller omits it.
                    filterCondition = new Hashtable();
                    filterCondition.Add("FoldChange(Log2)", upfv_log2);
                    filterCondition.Add("ReadCount(Log2)", normalizedRC);
                    filterCondition.Add("pValue", pValue);

                    genelist = controller.GetUp(sample, GeneGroupList, GeneFilterType, filterCondition);

                    rdata.UpGene.AddRange(genelist);

                    filterCondition = new Hashtable();
                    filterCondition.Add("FoldChange(Log2)", dnfv_log2);
                    filterCondition.Add("ReadCount(Log2)", normalizedRC);
                    filterCondition.Add("pValue", pValue);

                    genelist = controller.GetDn(sample, GeneGroupList, GeneFilterType, filterCondition);
                    rdata.DnGene.AddRange(genelist);

                    // j advances once per sample, so keys follow sample order, and the length
                    // check above keeps it within the four keys.
                    regionList.Add(key[j++], rdata);
                }


                if (sampleNames.Count >= 4)
                {
                    // a to d are captured before any overwrite, so every overlap below is computed
                    // from the original per-sample data. Four samples yield 15 entries: ABCD, four
                    // triples, six pairs and four single-letter remainders.
                    var a = regionList["A"];
                    var b = regionList["B"];
                    var c = regionList["C"];
                    var d = regionList["D"];

                    regionList.Add("ABCD", a * b * c * d);

                    regionList.Add("ABC", a * b * c - d);
                    regionList.Add("ABD", a * b * d - c);
                    regionList.Add("ACD", a * c * d - b);
                    regionList.Add("BCD", b * c * d - a);

                    regionList.Add("AB", a * b - c - d);
                    regionList.Add("AC", a * c - b - d);
                    regionList.Add("AD", a * d - b - c);
                    regionList.Add("BC", b * c - a - d);
                    regionList.Add("BD", b * d - a - c);
                    regionList.Add("CD", c * d - a - b);

                    regionList["A"] = a - b - c - d;
                    regionList["B"] = b - a - c - d;
                    regionList["C"] = c - a - b - d;
                    regionList["D"] = d - a - b - c;
                }
                else if (sampleNames.Count >= 3)
                {
                    // Three samples yield 7 entries: ABC, three pairs each minus the third sample,
                    // and three single-letter remainders.
                    var a = regionList["A"];
                    var b = regionList["B"];
                    var c = regionList["C"];

                    regionList.Add("ABC", a * b * c);
                    regionList.Add("AB", a * b - c);
                    regionList.Add("AC", a * c - b);
                    regionList.Add("BC", b * c - a);
                    regionList["A"] = a - b - c;
                    regionList["B"] = b - a - c;
                    regionList["C"] = c - a - b;
                }
                else if (sampleNames.Count >= 2)
                {
                    var a = regionList["A"];
                    var b = regionList["B"];

                    // Two samples yield 3 entries: AB, then A minus B and B minus A.
                    regionList.Add("AB", a * b);
                    regionList["A"] = a - b;
                    regionList["B"] = b - a;
                }
                else
                {
                    MessageBox.Show("Please select min. of 2 to max. of 4.");
                }
            }
        }
    }
}

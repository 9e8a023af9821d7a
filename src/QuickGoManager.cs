/*
 * Pulls gene symbols out of tab-separated annotation files and out of a comma-separated gene list
 * string, and turns a pathway file into picker entries. Each method is static, reads only its own
 * input and keeps no shared state, so they can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;

namespace ExcelAddIn1
{
    public class QuickGoManager
    {
        public static List<string> GetSymbolFromQuickGoFile(string fileName)
        {
            List<string> geneSymbols = new List<string>();
            try
            {
                // Only lines that begin with one of these prefixes are dropped, so an indented
                // comment line is still parsed as data.
                string[] comments = { "//", "'", "#", "!" };
                var lines = File.ReadAllLines(fileName).Where(line =>
                    !comments.Any(prefix => line.StartsWith(prefix))).ToArray();

                for (int i = 0; i < lines.Length; i++)
                {
                    string[] row = lines[i].Split('\t');
                    // The symbol is the third tab column, so "A\tB\tTP53" yields "TP53"; shorter
                    // rows and empty symbols are skipped, and a repeated symbol keeps its first
                    // position.
                    if (row.Length > 2 && !string.IsNullOrEmpty(row[2]) && !geneSymbols.Contains(row[2]))
                    {
                        geneSymbols.Add(row[2]);
                    }
                }
            }
            catch (IOException iex)
            {
                MessageBox.Show(iex.Message, "GO");
            }
            catch (ArgumentException aex)
            {
                MessageBox.Show(aex.Message, "GO");
            }
            return geneSymbols;
        }

        /// <summary>
        /// Reads the pathway list shipped with the add-in (tab-separated ID, name and comma-separated
        /// gene symbols; '#' starts a comment) into the picker's entries "ID+Name+,GENE1,GENE2": the
        /// name is read after the first '+' and the genes after the first ','.
        /// </summary>
        public static List<string> GetPathwayEntries(string fileName)
        {
            return File.ReadAllLines(fileName).Where(x => !x.StartsWith("#")).Select(x => x.Split('\t'))
                .Where(row => row.Length > 2).Select(row => row[0] + "+" + row[1] + "+," + row[2]).ToList();
        }

        public static List<string> PCR_GetSymbolFromQuickGoFile(string geneList)
        {
            List<string> geneSymbols = new List<string>();

            string[] items = geneList.Split(',');
            // Starting at index 1 discards the text before the first comma.
            for (int i = 1; i < items.Length; i++)
            {
                // For "X,1 TP53,EGFR" this gives "TP53" (second space-separated token) then
                // "EGFR"; empty items and duplicates are kept.
                if (items[i].Split(' ').Length > 1)
                {
                    string symbol = items[i].Split(' ')[1];
                    geneSymbols.Add(symbol);
                }
                else
                {
                    geneSymbols.Add(items[i]);
                }
            }
            return geneSymbols;
        }

    }
}

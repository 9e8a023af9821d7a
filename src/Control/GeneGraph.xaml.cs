using Syncfusion.UI.Xaml.Charts;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace ExcelAddIn1.Control
{
    /// <summary>
    /// 선택한 유전자의 그래프: 위는 샘플별 정규화 발현값, 아래는 비교군별 fold change (유전자마다 막대 시리즈 하나).
    /// </summary>
    public partial class GeneGraph : UserControl
    {
        public GeneGraph()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 모델의 병렬 목록으로 두 차트를 다시 그린다.
        /// </summary>
        public void SetModel(Code.BaseGeneGraphModel model)
        {
            expressionAxis.Header = model.AxisYTitle["Chart1"];
            foldchangeAxis.Header = model.AxisYTitle["Chart2"];
            expressionChart.Series.Clear();
            foldchangeChart.Series.Clear();
            for (int i = 0; i < model.geneSymbols.Count; i++)
            {
                // "Ctrl|7.5,Test|8.1" : 샘플|값
                var expression = model.expressionInfos[i].Split(',').Select(v => v.Split('|'))
                    .Select(v => new KeyValuePair<string, double>(v[0], double.Parse(v[1]))).ToList();
                // "2,0.5" : Samples(비교군) 순서의 값
                var foldchange = model.foldchangeInfos[i].Split(',')
                    .Select((v, j) => new KeyValuePair<string, double>(model.Samples[j], double.Parse(v))).ToList();
                expressionChart.Series.Add(new ColumnSeries { Label = model.geneSymbols[i], ItemsSource = expression, XBindingPath = "Key", YBindingPath = "Value" });
                foldchangeChart.Series.Add(new ColumnSeries { Label = model.geneSymbols[i], ItemsSource = foldchange, XBindingPath = "Key", YBindingPath = "Value" });
            }
        }
    }
}

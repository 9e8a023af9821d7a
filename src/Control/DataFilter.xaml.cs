/*
 * Code-behind for a filter panel whose p-value spinner moves through a fixed ladder of thresholds.
 * On load it pulls the up and down repeat buttons out of the spinner's template and routes both to
 * one handler. That handler reads the current threshold from the report's data-filter view model
 * and snaps it to the next ladder entry in the pressed direction. The gene-category button
 * forwards to the same view model.
 */
using ExcelAddIn1.ViewModel;
using Syncfusion.UI.Xaml.Grid;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using UpDown = Syncfusion.Windows.Shared.UpDown;

namespace ExcelAddIn1.Control
{
    public partial class DataFilter : UserControl
    {
        public DataFilter()
        {
            InitializeComponent();
        }

        private void OnAdvancedFilterTool_Click(object sender, RoutedEventArgs e)
        {
        }

        private void OnGeneCategoryGraph_Click(object sender, RoutedEventArgs e)
        {
            // When no data-filter view model is registered on the current report's user info, the
            // click does nothing.
            var viewModel = Globals.ExDEGAAddIn.CurrentReport.UserInfo.DataFilterViewModel;
            viewModel?.OpenGeneCategoryGraph();
        }       

        private void OnUpDown_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }        

        private void OnUpDown_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            
        }

        RepeatButton upbutton = null;
        RepeatButton downbutton = null;

        private void upbutton_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var viewModel = Globals.ExDEGAAddIn.CurrentReport.UserInfo.DataFilterViewModel;
            // The up and down template buttons share this handler, and the sender's Name picks the
            // branch below.
            var button = sender as RepeatButton;

            // The ladder is ascending, and both branches depend on that order. Example: from 0.02,
            // up picks 0.05 and down picks 0.01. From 1, up finds no larger entry and clamps to
            // the last one; from 0.001, down finds none smaller and clamps to the first.
            var pValueSteps = new List<float>(new float[] { 1e-3f, 5e-3f, 1e-2f, 5e-2f, 1e-1f, 0.5f, 1f });

            // Steps to the nearest entry above or below, so a value between entries moves too.
            if (button.Name == "upbutton")
            {
                var index = pValueSteps.FindIndex(v => v > viewModel.pValue);
                index = index < 0 ? pValueSteps.Count - 1 : index;
                viewModel.pValue = pValueSteps[index];
            }
            else
            {
                var index = pValueSteps.FindLastIndex(v => v < viewModel.pValue);
                index = Math.Max(index, 0);
                viewModel.pValue = pValueSteps[index];
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once, so the null check keeps the handlers from being
            // attached twice. The bare pValue here is the named spinner element, not the
            // view-model property.
            if (upbutton == null && downbutton == null)
            {
                upbutton = pValue.Template.FindName("upbutton", pValue) as RepeatButton;
                downbutton = pValue.Template.FindName("downbutton", pValue) as RepeatButton;
                if (upbutton != null) upbutton.PreviewMouseDown += upbutton_PreviewMouseDown;
                if (downbutton != null) downbutton.PreviewMouseDown += upbutton_PreviewMouseDown;
            }
        }

        private void DataGrid_SelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
        }
    }
}

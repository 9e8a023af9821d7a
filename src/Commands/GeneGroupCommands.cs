/*
 * Provides a delegate-backed ICommand and a routed command that lets a CheckBox select or clear
 * every row of a Syncfusion grid. The static constructor binds the routed command to the CheckBox
 * class once. Any CheckBox that raises it, with the grid as its command parameter, reaches the
 * handler.
 */
using ExcelAddIn1.ViewModel;
using Syncfusion.UI.Xaml.Grid;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ExcelAddIn1.Commands
{
    /// <summary>
    /// Wraps an execute action and an optional predicate; with no predicate, CanExecute returns
    /// true for every parameter.
    /// </summary>
    public class BaseCommand : ICommand
    {
        #region Fields
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;
        #endregion // Fields
        #region Constructors
        public BaseCommand(Action<object> execute) : this(execute, null) { }
        public BaseCommand(Action<object> execute, Predicate<object> canExecute)
        {
            if (execute == null)
                throw new ArgumentNullException("execute");
            _execute = execute;
            _canExecute = canExecute;
        }
        #endregion // Constructors
        #region ICommand Members
        public bool CanExecute(object parameter) { return _canExecute == null || _canExecute(parameter); }
        /// <summary>
        /// Subscriptions go to CommandManager.RequerySuggested, so WPF re-queries CanExecute on its
        /// own input-driven cycle; this class never raises the event itself.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
        public void Execute(object parameter) { _execute(parameter); }
        #endregion // ICommand Members
    }
    public static class GeneGroupCommands
    {
        public static RoutedCommand CheckAndUnCheck;

        static GeneGroupCommands()
        {
            CheckAndUnCheck = new RoutedCommand("CheckAndUnCheck", typeof(CheckBox));
            // A class command binding applies to every CheckBox instance, not only those in one
            // view.
            CommandManager.RegisterClassCommandBinding(typeof(CheckBox), new CommandBinding(CheckAndUnCheck, OnCheckUnCheckCommand, OnCanExecuteCheckAndUnCheck));
        }

        private static void OnCheckUnCheckCommand(object sender, ExecutedRoutedEventArgs args)
        {
            // The parameter is expected to be the SfDataGrid. Nothing changes when the grid's
            // DataContext is not a GeneGroupViewModel.
            SfDataGrid grid = args.Parameter as SfDataGrid;
            GeneGroupViewModel viewModel = grid.DataContext as GeneGroupViewModel;
            // IsChecked is a nullable bool, so the indeterminate null state matches neither case
            // and leaves the selection as it is.
            switch ((sender as CheckBox).IsChecked)
            {
                case true:
                    {
                        if (viewModel != null)
                        {
                            // Both the grid's visual selection and each item's IsSelected flag are
                            // set, keeping model state in step with the view. The cast requires
                            // ItemsSource to hold ElementModel items.
                            grid.SelectAll();
                            foreach (var item in (IEnumerable<GeneGroupViewModel.ElementModel>)grid.ItemsSource)
                            {
                                if (!item.IsSelected)
                                    item.IsSelected = true;
                            }
                        }
                        break;
                    }
                case false:
                    {
                        if (viewModel != null)
                        {
                            grid.ClearSelections(false);
                            foreach (var item in (IEnumerable<GeneGroupViewModel.ElementModel>)grid.ItemsSource)
                            {
                                if (item.IsSelected)
                                    item.IsSelected = false;
                            }
                        }
                        break;
                    }
            }
        }

        private static void OnCanExecuteCheckAndUnCheck(object sender, CanExecuteRoutedEventArgs args)
        {
            // The command is always executable, so it never disables the CheckBox.
            args.CanExecute = true;
        }
    }
}

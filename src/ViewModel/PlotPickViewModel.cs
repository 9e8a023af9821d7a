/*
 * Carries a gene list string and two settable commands, one for adding and one for deleting. None
 * of them raises a change notification, so listeners are not told when any is replaced.
 */
using System.Windows.Input;

namespace ExcelAddIn1.ViewModel
{
    public class PlotPickViewModel
    {
        public string GeneList { get; set; }
        private ICommand addCommand;

        public ICommand AddCommand
        {
            get { return addCommand; }
            set { addCommand = value; }
        }

        private ICommand deleteCommand;

        public ICommand DeleteCommand
        {
            get { return deleteCommand; }
            set { deleteCommand = value; }
        }

     
    }
}

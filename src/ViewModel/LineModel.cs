/*
 * Holds one X, Y pair of doubles, and each setter raises a change notification carrying that
 * property's name, so listeners see every new value.
 */
namespace ExcelAddIn1.ViewModel
{
    public class LineModel : Syncfusion.Windows.Shared.NotificationObject
    {
        private double x;

        public double X
        {
            get { return x; }
            set { x = value;
            RaisePropertyChanged("X");
            }
        }

        private double y;

        public double Y
        {
            get { return y; }
            set { y = value;
            RaisePropertyChanged("Y");
            }
        }


    }
}

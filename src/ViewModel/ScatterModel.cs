/*
 * Holds one scatter point as an X and a Y value. Each setter stores the new double and raises a
 * change notification with the property's name.
 */
namespace ExcelAddIn1.ViewModel
{
    public class ScatterModel : Syncfusion.Windows.Shared.NotificationObject
    {
        private double xValue;

        public double XValue
        {
            get { return xValue; }
            set { xValue = value;
            RaisePropertyChanged("XValue");
            }
        }

        private double yValue;

        public double YValue
        {
            get { return yValue; }
            set { yValue = value;
            RaisePropertyChanged("YValue");
            }
        }

    }
}

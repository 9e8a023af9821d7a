// Stand-in for the WpfPageTransitions library: a plain WPF UserControl that shows the page it is given, no animation.
// Written from the add-in's uses, not from the library's code.
using System.Windows.Controls;

namespace WpfPageTransitions
{
    public enum PageTransitionType { Fade }

    public class PageTransition : UserControl
    {
        public PageTransitionType TransitionType { get; set; }

        public void ShowPage(UserControl newPage) => Content = newPage;
    }
}

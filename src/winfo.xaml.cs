/*
 * Opens the info window beside its caller, with its left edge at the caller's right edge and the
 * tops aligned.
 */
using System.Windows;
using System.Windows.Controls;

namespace RisoluzioneDPI
{
    /// <summary>
    /// Interaction logic for wInfo.xaml
    /// </summary>
    public partial class wInfo : Window
    {
        public wInfo(double left, double top, double width, double height)
        {
            InitializeComponent();
            Left = left + width;
            Top = top;
        }
    }
}

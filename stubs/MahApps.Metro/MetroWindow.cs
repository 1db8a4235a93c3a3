// Stand-in for MahApps.Metro, which no registry serves here: the window class the performance
// test's window derives from, a plain WPF window without the Metro style.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
    }
}

/*
 * Window whose code only loads its XAML content; it adds no logic of its own.
 */
using System.Windows;

namespace taldario.PDFCreatorServer.PerformanceTest.GUI
{
    /// <summary>
    /// Interaction logic for RestoreSettingsWindow.xaml
    /// </summary>
    public partial class RestoreSettingsWindow : Window
    {
        public RestoreSettingsWindow()
        {
            InitializeComponent();
        }
    }
}

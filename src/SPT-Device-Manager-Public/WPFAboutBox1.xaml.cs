/*
 * Shows the about dialog, filling its title and labels from the version resource of the running
 * assembly's file.
 */
using System.Diagnostics;
using System.Reflection;
using System.Windows;

namespace Transmitter_Config
{
    /// <summary>
    /// Interaction logic for WPFAboutBox1.xaml: product, version, company and copyright of the program
    /// </summary>
    public partial class WPFAboutBox1 : Window
    {
        public WPFAboutBox1(Window parent)
        {
            InitializeComponent();
            // An owned window stays above its owner and closes with it.
            Owner = parent;

            FileVersionInfo info = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            Title = info.ProductName;
            lbl_Product.Text = info.ProductName;
            lbl_Version.Text = info.ProductVersion;
            lbl_Company.Text = info.CompanyName;
            lbl_Copyright.Text = info.LegalCopyright;
        }
    }
}

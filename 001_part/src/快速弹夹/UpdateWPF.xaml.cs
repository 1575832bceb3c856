/*
 * A window built from its XAML; the constructor takes a version string, and the key and hyperlink
 * handlers are empty.
 */
namespace 快速弹夹
{
    /// <summary>
    /// Interaction logic for UpdateWPF.xaml
    /// </summary>
    public partial class UpdateWPF : System.Windows.Window
    {
        public UpdateWPF(string strNewVersionNo)
        {
            InitializeComponent();
        }

        private void UpdateWPF_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
        }

        private void Hyperlink_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }
    }
}

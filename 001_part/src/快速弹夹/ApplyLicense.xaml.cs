/*
 * A window built from its XAML, with two static flags shared by every instance; its three click
 * handlers are empty, so clicks change no state here.
 */
namespace 快速弹夹
{
    /// <summary>
    /// Interaction logic for ApplyLicense.xaml
    /// </summary>
    public partial class ApplyLicense : System.Windows.Window
    {
        private static bool hasApplyLisence;
        private static bool hasApplyTrial;

        public ApplyLicense()
        {
            InitializeComponent();
        }

        private void btn_copy_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        private void btn_check_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }
    }
}

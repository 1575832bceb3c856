namespace 快速弹夹
{
    /// <summary>
    /// Interaction logic for AboutWPF.xaml
    /// </summary>
    public partial class AboutWPF : System.Windows.Window
    {
        public AboutWPF()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Key handler for the about window, which currently does nothing.
        /// </summary>
        private void AboutWPF_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
        }

        private void Hyperlink_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }
    }
}

/*
 * Window whose constructor loads its XAML and then fills two text blocks with values fetched
 * through WebAPI; pressing Escape closes it.
 */
namespace 快速弹夹
{
    /// <summary>
    /// Interaction logic for AboutWPF.xaml
    /// </summary>
    public partial class AboutWPF : System.Windows.Window
    {
        public AboutWPF()
        {
            // This must run first, because it creates the named text blocks that the next two
            // lines write into.
            InitializeComponent();
            tb_userName.Text = WebAPI.GetValue("天牛_用户账号");
            tb_endDate.Text = WebAPI.getEndDate();
        }

        /// <summary>
        /// Escape closes the about window.
        /// </summary>
        private void AboutWPF_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                this.Close();
            }
        }

        private void Hyperlink_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }
    }
}

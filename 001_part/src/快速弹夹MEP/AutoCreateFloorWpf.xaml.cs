using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MessageBox = System.Windows.MessageBox;
using Window = System.Windows.Window;
namespace 快速弹夹MEP
{
    /// <summary>
    /// AutoCreateFloorWpf.xaml 的交互逻辑
    /// </summary>
    public partial class AutoCreateFloorWpf : Window
    {
        Document m_doc;

        /// <summary>
        /// These public fields carry the dialog's result back to the command after the window
        /// closes.
        /// </summary>
        public bool isContinue;
        public bool isStructure;
        public bool isPick;
        public bool isRect;
        public bool isCad;
        /// <summary>
        /// This is the floor's offset from the chosen level, parsed from tb_offset.
        /// </summary>
        public double dOffsetH;
        public FloorType m_floorType;
        public Level m_level;
        /// <summary>
        /// The document is used to fill the floor type and level lists when the window loads.
        /// </summary>
        public AutoCreateFloorWpf(Document doc)
        {
            InitializeComponent();
            this.m_doc = doc;
        }

        private void AutoCreateFloorWpf_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            cbb_floorType.ItemsSource = new FilteredElementCollector(m_doc).OfClass(typeof(FloorType)).ToElements();
            cbb_floorType.DisplayMemberPath = "Name";
            cbb_floorType.SelectedIndex = 0;
            cbb_level.ItemsSource = new FilteredElementCollector(m_doc).OfClass(typeof(Level)).ToElements();
            cbb_level.DisplayMemberPath = "Name";
            cbb_level.SelectedIndex = 0;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            m_floorType = cbb_floorType.SelectedItem as FloorType;
            m_level = cbb_level.SelectedItem as Level;
            isStructure = cb_isStructure.IsChecked == true;
            // 偏移以毫米输入，空白为0
            double.TryParse(tb_offset.Text, out dOffsetH);
            isPick = rb_pick.IsChecked == true;
            isRect = rb_rect.IsChecked == true;
            isCad = rb_cad.IsChecked == true;
            isContinue = true;
            Close();
        }
    }
}

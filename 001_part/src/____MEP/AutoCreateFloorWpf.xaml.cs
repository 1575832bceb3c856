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
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}

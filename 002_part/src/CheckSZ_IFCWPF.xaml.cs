using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Windows;
using static Autodesk.Revit.DB.SpecTypeId;

namespace 快速弹夹
{
    /// <summary>
    /// CheckSZ_IFCWPF.xaml 的交互逻辑
    /// </summary>
    public partial class CheckSZ_IFCWPF : System.Windows.Window
    {
        /// <summary>
        /// Set only by the confirm button; closing the window any other way leaves it false.
        /// </summary>
        public bool bContinue = false;
        public CheckSZ_IFCWPF()
        {
           
            InitializeComponent();

        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Set before closing so the caller, reading after the dialog returns, sees the
            // confirmation.
            bContinue = true;
            this.Close();
        }


       
    }
}

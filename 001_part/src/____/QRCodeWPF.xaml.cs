using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using System.Windows.Interop;

namespace 快速弹夹
{
	/// <summary>
	/// QRCodeWPF.xaml 的交互逻辑
	/// </summary>
	public partial class QRCodeWPF : Window
	{
		public bool IsClose;
        public QRCodeWPF()
		{
            InitializeComponent();
		}

		/// <summary>
		/// These handler names are bound by Click in QRCodeWPF.xaml, so renaming one here breaks
		/// the XAML build.
		/// </summary>
		private void Btn_savePath_Click(object sender, RoutedEventArgs e)
		{
			
		}

		private void Btn_logoPath_Click(object sender, RoutedEventArgs e)
		{

		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{

		}

	}

}

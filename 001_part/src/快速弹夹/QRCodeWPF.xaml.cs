/*
 * Dialog code for the QR command: it lets the user choose a save folder and an optional logo
 * image. IsClose starts true, and only the generate button clears it, after confirming that the
 * folder exists. Any other way of closing the window therefore reads as a cancel to the caller.
 */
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
			// 只有生成才清除，直接关闭算放弃
			IsClose = true;
		}

		/// <summary>
		/// These handler names are bound by Click in QRCodeWPF.xaml, so renaming one here breaks
		/// the XAML build.
		/// </summary>
		private void Btn_savePath_Click(object sender, RoutedEventArgs e)
		{
			using (System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog())
			{
				if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					SavePath.Text = dialog.SelectedPath;
			}
		}

		private void Btn_logoPath_Click(object sender, RoutedEventArgs e)
		{
			Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog { Filter = "图片|*.png;*.jpg;*.jpeg;*.bmp" };
			if (dialog.ShowDialog() == true)
			{
				LogoPath.Text = dialog.FileName;
				// Choosing a logo also selects the image option and previews the picture, so the
				// logo is used without a further click.
				rb_image.IsChecked = true;
				image.Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(dialog.FileName));
			}
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			// The folder must already exist; the path box alone is not enough.
			if (!System.IO.Directory.Exists(SavePath.Text))
			{
				MessageBox.Show("请选择保存路径");
				return;
			}
			IsClose = false;
			Close();
		}

	}

}

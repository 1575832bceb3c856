/*
 * Writes one QR-code PNG for each picked element into the folder chosen in QRCodeWPF, and changes
 * nothing in the model. After the pick and the dialog, the optional logo is loaded once. For each
 * element, GetQRText then assembles the text from the ticked options and the named instance and
 * type parameters. QRCoder renders that text, and the image is saved under the element's id. A
 * summary dialog reports the count and the folder.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI.Selection;
using System.Windows.Interop;
using Autodesk.Revit.DB.Architecture;
using System.Drawing.Imaging;
using System.Windows.Media;
using QRCoder;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace 快速弹夹
{
	/// <summary>
	/// In Manual mode the command must start its own Transaction before it edits the model.
	/// </summary>
	[Transaction(TransactionMode.Manual)]
	class QRcode : IExternalCommand
	{
		/// <summary>
		/// Overwritten for each element; it holds only the text of the code being drawn.
		/// </summary>
		private string qrText;
		/// <summary>
		/// A Bitmap holds a GDI+ handle until it is disposed, so dispose the old one before
		/// replacing it.
		/// </summary>
		private System.Drawing.Bitmap imgLogo;
		public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
		{
			UIDocument uidoc = commandData.Application.ActiveUIDocument;
			Document doc = uidoc.Document;
			IList<Reference> refs;
			try
			{
				// ElementFilter accepts every element, so any element can be picked.
				refs = uidoc.Selection.PickObjects(ObjectType.Element, new ElementFilter(), "请选择需要生成二维码的构件");
			}
			catch (Autodesk.Revit.Exceptions.OperationCanceledException)
			{
				return Result.Cancelled;
			}

			QRCodeWPF qrWindow = new QRCodeWPF();
			WindowInteropHelper handle = new WindowInteropHelper(qrWindow);
			handle.Owner = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
			qrWindow.ShowDialog();
			if (qrWindow.IsClose)
			{
				return Result.Cancelled;
			}

			// 选了图片且文件存在才加Logo
			imgLogo?.Dispose();
			// The logo is loaded only when the image option is chosen and the file exists, and the
			// same bitmap is drawn into every code of this run.
			imgLogo = qrWindow.rb_image.IsChecked == true && File.Exists(qrWindow.LogoPath.Text) ? new System.Drawing.Bitmap(qrWindow.LogoPath.Text) : null;
			foreach (Reference r in refs)
			{
				Element elem = doc.GetElement(r);
				qrText = GetQRText(doc, elem, qrWindow.cb_rvtName.IsChecked == true, qrWindow.cb_elemName.IsChecked == true,
					qrWindow.cb_symbolName.IsChecked == true, qrWindow.cb_idName.IsChecked == true, qrWindow.tb_instaParam.Text, qrWindow.tb_fsParam.Text);
				// ECC level Q lets the code still scan with part of it covered by the logo.
				// GetGraphic draws 20 pixels per module, black on white, with the logo at 15% of
				// the image and a 6-pixel border, and includes the quiet zone.
				using (QRCodeData qrCodeData = QRCodeGenerator.GenerateQrCode(qrText, QRCodeGenerator.ECCLevel.Q))
				using (QRCode qrCode = new QRCode(qrCodeData))
				using (System.Drawing.Bitmap bitmap = qrCode.GetGraphic(20, System.Drawing.Color.Black, System.Drawing.Color.White, imgLogo, 15, 6, true, null))
				{
					// Naming by element id means a later run overwrites an element's earlier image
					// in the same folder.
					bitmap.Save(Path.Combine(qrWindow.SavePath.Text, elem.Id + ".png"), ImageFormat.Png);
				}
			}
			TaskDialog.Show("提示", "已生成" + refs.Count + "个二维码，保存在" + qrWindow.SavePath.Text);
			return Result.Succeeded;
		}

		/// <summary>
		/// The text of one element's QR code: the ticked names, then each instance and type
		/// parameter named in the boxes (separated by commas or semicolons) as "name：value".
		/// </summary>
		private string GetQRText(Document doc, Element elem, bool rvtName, bool elemName, bool symbolName, bool idName, string instaParam, string fsParam)
		{
			// ASCII and full-width commas and semicolons both separate names. For example,
			// "长度，宽度;Mark" yields 长度, 宽度 and Mark.
			char[] separators = { ',', '，', ';', '；' };
			// String parameters give their raw text; the others give the display string that
			// AsValueString formats with units.
			string value(Parameter p) => p.StorageType == StorageType.String ? p.AsString() : p.AsValueString();
			StringBuilder text = new StringBuilder();
			if (rvtName) text.AppendLine("项目名称：" + doc.Title);
			// Family instances show their family name; any other element shows its own Name.
			if (elemName) text.AppendLine("构件名称：" + ((elem as FamilyInstance)?.Symbol.FamilyName ?? elem.Name));
			if (symbolName) text.AppendLine("类型名称：" + doc.GetElement(elem.GetTypeId())?.Name);
			if (idName) text.AppendLine("ID：" + elem.Id);
			foreach (string name in instaParam.Split(separators, System.StringSplitOptions.RemoveEmptyEntries))
			{
				Parameter p = elem.LookupParameter(name.Trim());
				// Names that match no instance parameter are skipped silently.
				if (p != null) text.AppendLine(name.Trim() + "：" + value(p));
			}
			ParameterSet symbolParameters = GetSymbolParameter(doc, elem);
			foreach (string name in fsParam.Split(separators, System.StringSplitOptions.RemoveEmptyEntries))
			{
				// An element with no type element has no type parameters, so the whole type list
				// is skipped.
				if (symbolParameters == null) break;
				foreach (Parameter p in symbolParameters)
				{
					// Every type parameter with a matching name is added, so a name shared by two
					// parameters gives two lines.
					if (p.Definition.Name == name.Trim()) text.AppendLine(name.Trim() + "：" + value(p));
				}
			}
			return text.ToString();
		}

		//获取Parameter参数
		private ParameterSet GetSymbolParameter(Document doc, Element hostObject)
		{
			// GetElement returns null for an element without a type, so null reaches the caller
			// here.
			return doc.GetElement(hostObject.GetTypeId())?.Parameters;
		}

        private List<string> ReadNodeFromXML(string filePath, string nodeName)
        {
            return null;
        }
        class ElementFilter : ISelectionFilter
        {

            public bool AllowElement(Element elem)
            {

                return true;
            }
            /// <summary>
            /// Revit checks this only when references are picked; for whole-element picks
            /// AllowElement alone decides.
            /// </summary>
            public bool AllowReference(Reference reference, XYZ position)
            {
                return true;
            }
        }
    }
}

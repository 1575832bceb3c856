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
		private string temp;
		/// <summary>
		/// A Bitmap holds a GDI+ handle until it is disposed, so dispose the old one before
		/// replacing it.
		/// </summary>
		private System.Drawing.Bitmap imgLogo;
		public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
		{

			return Result.Succeeded;
		}

		//获取Parameter参数
		private ParameterSet GetSymbolParameter(Document doc, HostObject hostObject)
		{
			return null;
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

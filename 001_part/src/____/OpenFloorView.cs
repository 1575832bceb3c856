using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI.Selection;
using System.Windows.Interop;
using Autodesk.Revit.DB.Architecture;
using System.Drawing.Imaging;
using QRCoder;
using System.Windows;
using System.Windows.Controls;

namespace 快速弹夹
{
	/// <summary>
	/// Manual mode means Revit opens no transaction, so any model change here must run inside a
	/// Transaction this command starts and commits.
	/// </summary>
	[Transaction(TransactionMode.Manual)]
	class OpenFloorView : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
		{
			return Result.Succeeded;
		}
		/// <summary>
		/// isFloorPlan defaults to true, so callers that omit it get the floor-plan case.
		/// </summary>
		private View Main(Document doc, Element elem, bool isFloorPlan = true)
		{
			View v=null;
            return v;

		}
		private string GetFloorName(Document doc, Element elem)
		{

			return null;

		}
	}
}

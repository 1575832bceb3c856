using System.Linq;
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
		/// <summary>
		/// Makes the floor plan (else the ceiling plan) of the picked element's level the active view.
		/// </summary>
		public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
		{
			UIDocument uidoc = commandData.Application.ActiveUIDocument;
			Document doc = uidoc.Document;
			Element elem;
			try
			{
				elem = doc.GetElement(uidoc.Selection.PickObject(ObjectType.Element, "请选择构件"));
			}
			catch (Autodesk.Revit.Exceptions.OperationCanceledException)
			{
				return Result.Cancelled;
			}
			View v = FindLevelPlan(doc, elem) ?? FindLevelPlan(doc, elem, false);
			if (v == null)
			{
				TaskDialog.Show("提示", "未找到构件所在楼层的平面视图或天花板平面视图");
				return Result.Cancelled;
			}
			uidoc.ActiveView = v;
			return Result.Succeeded;
		}
		/// <summary>
		/// The floor plan (ceiling plan when isFloorPlan is false) of the element's level, or null.
		/// isFloorPlan defaults to true, so callers that omit it get the floor-plan case.
		/// </summary>
		private View FindLevelPlan(Document doc, Element elem, bool isFloorPlan = true)
		{
			string floorName = GetFloorName(doc, elem);
			ViewType viewType = isFloorPlan ? ViewType.FloorPlan : ViewType.CeilingPlan;
			return new FilteredElementCollector(doc).OfClass(typeof(ViewPlan)).Cast<ViewPlan>()
				.FirstOrDefault(p => p.ViewType == viewType && p.GenLevel != null && p.GenLevel.Name == floorName);

		}
		/// <summary>
		/// The name of the element's level, or null when it has none.
		/// </summary>
		private string GetFloorName(Document doc, Element elem)
		{
			Level level = doc.GetElement(elem.LevelId) as Level;
			return level?.Name;

		}
	}
}

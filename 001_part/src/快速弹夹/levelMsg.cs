/*
 * Keeps one Level in a static property, which stays null until assigned.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;

namespace 快速弹夹
{
	internal static class levelMsg
	{
		public static Level active_Level { get; set; }
	}
}

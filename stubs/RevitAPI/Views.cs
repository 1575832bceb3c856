// Stand-in for Revit API (RevitAPI.dll), a host program that cannot run here: views.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public enum ViewType { Undefined, FloorPlan, CeilingPlan, ThreeD, Section, Elevation, DrawingSheet }

    public class View : Element
    {
        public ViewType ViewType { get; set; }
        public Level GenLevel { get; set; }
        public int Scale { get; set; } = 100;
        public XYZ RightDirection { get; set; } = XYZ.BasisX;
        public XYZ UpDirection { get; set; } = XYZ.BasisY;
        public void SetElementOverrides(ElementId elementId, OverrideGraphicSettings overrideGraphicSettings) { }
        public void UnhideElements(ICollection<ElementId> elementIdSet) { }
        public bool GetCategoryHidden(ElementId categoryId) => false;
        public void SetCategoryHidden(ElementId categoryId, bool hide) { }
    }

    public class View3D : View
    {

        public static View3D CreateIsometric(Document document, ElementId viewFamilyTypeId)
        {
            var view = new View3D { ViewType = ViewType.ThreeD, Name = "{三维}", Category = new Category(BuiltInCategory.OST_Views, "视图") };
            return document.AddElement(view);
        }
    }

    public class ViewPlan : View
    {
        public PlanViewRange GetViewRange() => new PlanViewRange();
        public static ViewPlan Create(Document document, ElementId viewFamilyTypeId, ElementId levelId)
        {
            var view = new ViewPlan { ViewType = ViewType.FloorPlan, Category = new Category(BuiltInCategory.OST_Views, "视图") };
            view.GenLevel = document.GetElement(levelId) as Level;
            return document.AddElement(view);
        }
    }
}

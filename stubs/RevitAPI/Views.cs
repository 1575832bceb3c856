// Stand-in for Revit API (RevitAPI.dll), a host program that cannot run here: views.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public enum ViewType { Undefined, FloorPlan, CeilingPlan, ThreeD }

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
        public XYZ ViewDirection => RightDirection.CrossProduct(UpDirection);
        public DisplayStyle DisplayStyle { get; set; } = DisplayStyle.HLR;
        public void SetBackground(ViewDisplayBackground background) { }
    }

    public enum DisplayStyle { HLR, Realistic, FlatColors }

    public class ViewDisplayBackground
    {
        public static ViewDisplayBackground CreateGradient(Color skyColor, Color horizonColor, Color groundColor) => new ViewDisplayBackground();
    }

    /// <summary>A tag whose box in the view spans HalfSize each way around its head.</summary>
    public class IndependentTag : Element
    {
        private XYZ head = XYZ.Zero;
        public XYZ HalfSize { get; set; } = new XYZ(1, 0.5, 0);
        public XYZ TagHeadPosition { get => head; set { Document?.EnsureModifiable(); head = value; } }
        public override BoundingBoxXYZ get_BoundingBox(View view) => new BoundingBoxXYZ { Min = head - HalfSize, Max = head + HalfSize };
    }

    public enum PlanViewPlane { TopClipPlane, CutPlane, BottomClipPlane, ViewDepthPlane }

    public class PlanViewRange
    {
        public static ElementId LevelAbove => new ElementId(-4);
        public static ElementId LevelBelow => new ElementId(-3);
        public static ElementId Unlimited => new ElementId(-2);
        public ElementId GetLevelId(PlanViewPlane plane) => ElementId.InvalidElementId;
        public double GetOffset(PlanViewPlane plane) => 0;
        public void SetLevelId(PlanViewPlane plane, ElementId levelId) { }
        public void SetOffset(PlanViewPlane plane, double offset) { }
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
        public void SetViewRange(PlanViewRange newViewRange) { }
    }
}

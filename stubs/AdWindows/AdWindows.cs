// Stand-in for AdWindows.dll, the ribbon of the host program (Revit): only what the add-in calls.
namespace Autodesk.Windows
{
    public class RibbonItem
    {
        public bool IsChecked { get; set; }
    }

    public class RibbonControl
    {
        /// <summary>No ribbon item is made here, so none is found.</summary>
        public RibbonItem FindItem(string itemId, bool useCache, bool searchPanels) => null;
    }

    public static class ComponentManager
    {
        public static RibbonControl Ribbon { get; } = new RibbonControl();
    }
}

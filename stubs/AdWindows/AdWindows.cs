// Stand-in for AdWindows.dll, the ribbon of the host program (Revit): only what the add-in calls.
namespace Autodesk.Windows
{
    public class RibbonItem
    {
        public bool IsChecked { get; set; }
    }

    public class RibbonControl
    {
        private readonly System.Collections.Generic.Dictionary<string, RibbonItem> items = new System.Collections.Generic.Dictionary<string, RibbonItem>();

        /// <summary>Finds the ribbon item with that id among the items made; null when none was made.</summary>
        public RibbonItem FindItem(string itemId, bool useCache, bool searchPanels)
        {
            return items.TryGetValue(itemId, out RibbonItem item) ? item : null;
        }
    }

    public static class ComponentManager
    {
        public static RibbonControl Ribbon { get; } = new RibbonControl();
    }
}

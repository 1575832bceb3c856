// Stand-in for AdWindows.dll, the ribbon of the host program (Revit): only what the add-in calls.
namespace Autodesk.Windows
{
    public class RibbonItem
    {
        public string Id { get; set; }
        public bool IsChecked { get; set; }
    }

    public class RibbonControl
    {
        private readonly System.Collections.Generic.Dictionary<string, RibbonItem> items = new System.Collections.Generic.Dictionary<string, RibbonItem>();

        /// <summary>Finds the ribbon item with that id; the stand-in's ribbon makes it on first use.</summary>
        public RibbonItem FindItem(string itemId, bool useCache, bool searchPanels)
        {
            if (!items.TryGetValue(itemId, out RibbonItem item)) items[itemId] = item = new RibbonItem { Id = itemId };
            return item;
        }
    }

    public static class ComponentManager
    {
        public static RibbonControl Ribbon { get; } = new RibbonControl();
    }
}

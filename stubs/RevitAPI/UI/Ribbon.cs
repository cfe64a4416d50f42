// Stand-in for the host's add-in ribbon (Autodesk.Revit.UI RibbonPanel, PushButton,
// PushButtonData, ContextualHelp, RevitCommandId): panels and buttons kept by the application;
// only the members the plug-in calls.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace Autodesk.Revit.UI
{
    public enum ContextualHelpType { Url, ChmFile, ContextId }

    public class ContextualHelp
    {
        public ContextualHelp(ContextualHelpType helpType, string helpPath)
        {
            HelpType = helpType;
            HelpTopicUrl = helpPath;
        }

        public ContextualHelpType HelpType { get; set; }
        public string HelpTopicUrl { get; set; }
    }

    public class PushButtonData
    {
        public PushButtonData(string name, string text, string assemblyName, string className)
        {
            Name = name;
            Text = text;
            AssemblyName = assemblyName;
            ClassName = className;
        }

        public string Name { get; }
        public string Text { get; set; }
        public string AssemblyName { get; set; }
        public string ClassName { get; set; }
    }

    public class RibbonItem
    {
        private ContextualHelp _help;

        internal RibbonItem(string name, string text)
        {
            Name = name;
            ItemText = text;
        }

        public string Name { get; }
        public string ItemText { get; set; }
        public bool Enabled { get; set; } = true;
        public string ToolTip { get; set; }

        /// <summary>
        /// The help is only stored here; nothing opens it on F1, as the host does for a ribbon
        /// item.
        /// </summary>
        public void SetContextualHelp(ContextualHelp help) => _help = help;
    }

    public class RibbonButton : RibbonItem
    {
        // Kept as object so that nothing but these accessors needs the WPF assemblies.
        private object _image, _largeImage;

        internal RibbonButton(string name, string text) : base(name, text) { }

        public ImageSource Image { get => (ImageSource)_image; set => _image = value; }
        public ImageSource LargeImage { get => (ImageSource)_largeImage; set => _largeImage = value; }
    }

    public class PushButton : RibbonButton
    {
        internal PushButton(PushButtonData data) : base(data.Name, data.Text)
        {
            AssemblyName = data.AssemblyName;
            ClassName = data.ClassName;
        }

        public string AssemblyName { get; }
        public string ClassName { get; }
    }

    public class RibbonPanel
    {
        private readonly List<RibbonItem> _items = new List<RibbonItem>();

        internal RibbonPanel(string tabName, string name)
        {
            TabName = tabName;
            Name = name;
        }

        internal string TabName { get; }
        public string Name { get; }

        public RibbonItem AddItem(PushButtonData data)
        {
            if (_items.Any(i => i.Name == data.Name))
                throw new System.ArgumentException($"The panel already has an item named '{data.Name}'.");
            var button = new PushButton(data);
            _items.Add(button);
            return button;
        }

        public IList<RibbonItem> GetItems() => new List<RibbonItem>(_items);
    }

    /// <summary>A command id; an add-in button's is "CustomCtrl_%CustomCtrl_%tab%panel%button".</summary>
    public class RevitCommandId
    {
        private RevitCommandId(string name, PushButton button)
        {
            Name = name;
            Button = button;
        }

        public string Name { get; }
        internal PushButton Button { get; }

        /// <summary>The id of that name, or null when no such command exists.</summary>
        public static RevitCommandId LookupCommandId(string name)
        {
            var application = Autodesk.Revit.ApplicationServices.Application.Current;
            if (application == null)
                return null;
            // Only add-in push buttons on the application's panels are searched. So the name of
            // one of the host's own commands gives null in this stub, while the host resolves it.
            foreach (var panel in application.RibbonTabs.Values.SelectMany(p => p))
                foreach (var button in panel.GetItems().OfType<PushButton>())
                    if ($"CustomCtrl_%CustomCtrl_%{panel.TabName}%{panel.Name}%{button.Name}" == name)
                        return new RevitCommandId(name, button);
            return null;
        }
    }
}

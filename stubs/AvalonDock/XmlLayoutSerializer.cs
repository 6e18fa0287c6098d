// Stand-in for Xceed AvalonDock's XmlLayoutSerializer (Xceed.Wpf.AvalonDock.Layout.Serialization):
// writes the state of each anchorable (by ContentId) as XML and applies it back.
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Xceed.Wpf.AvalonDock.Layout.Serialization
{
    public class XmlLayoutSerializer
    {
        readonly DockingManager manager_;

        public XmlLayoutSerializer(DockingManager manager)
        {
            manager_ = manager;
        }

        public void Serialize(TextWriter writer)
        {
            var doc = new XDocument(new XElement("LayoutRoot",
                manager_.Anchorables.Select(a => new XElement("LayoutAnchorable",
                    new XAttribute("ContentId", a.ContentId ?? ""),
                    new XAttribute("IsVisible", a.IsVisible),
                    new XAttribute("IsSelected", a.IsSelected)))));
            doc.Save(writer);
        }

        /// <summary>Anchorables missing from the text keep their state; unknown ids are ignored.</summary>
        public void Deserialize(TextReader reader)
        {
            var doc = XDocument.Load(reader);
            foreach (var e in doc.Root.Elements("LayoutAnchorable"))
            {
                var a = manager_.Anchorables.FirstOrDefault(x => x.ContentId == (string)e.Attribute("ContentId"));
                if (a == null) continue;
                a.IsVisible = (bool?)e.Attribute("IsVisible") ?? a.IsVisible;
                a.IsSelected = (bool?)e.Attribute("IsSelected") ?? a.IsSelected;
            }
        }
    }
}

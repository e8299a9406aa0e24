using System.IO;
using System.Xml;

namespace RennoFen.GMTool.CommonUtil
{
    /// <summary>
    /// Interface settings: one XML element per control kind under the root, whose attributes the
    /// controls read (Button: backColor, flatStyle, borderColor, borderSize, mouseDownBackColor,
    /// mouseOverBackColor; CheckBox and RadioButton: FlatStyle; ComboBox: DropDownStyle, FlatStyle;
    /// Label: backColor; Textbox: backColor, borderStyle; TabControl: backColor, borderColor,
    /// selectedBackColor, unSelectedBackColor, selectedBorderStyle; FindGuild: backColor).
    /// Unless another file was loaded, GMToolUI.xml beside GMTool.dll is read on first use (from
    /// the CodeBase folder, which stays the same when the assembly is shadow-copied).
    /// </summary>
    public class UIConfig
    {
        private static UIConfig instance;

        public static UIConfig Instance
        {
            get
            {
                if (instance == null)
                    instance = new UIConfig();
                return instance;
            }
        }

        private XmlDocument doc = new XmlDocument();

        public void Load(string fileName)
        {
            doc.Load(fileName);
        }

        private XmlNode node(string name)
        {
            if (doc.DocumentElement == null)
                Load(Path.Combine(Path.GetDirectoryName(new System.Uri(typeof(UIConfig).Assembly.CodeBase).LocalPath), "GMToolUI.xml"));
            return doc.DocumentElement.SelectSingleNode(name);
        }

        public XmlNode Button { get { return node("Button"); } }
        public XmlNode CheckBox { get { return node("CheckBox"); } }
        public XmlNode ComboBox { get { return node("ComboBox"); } }
        public XmlNode Label { get { return node("Label"); } }
        public XmlNode RadioButton { get { return node("RadioButton"); } }
        public XmlNode Textbox { get { return node("Textbox"); } }
        public XmlNode TabControl { get { return node("TabControl"); } }
        public XmlNode FindGuildNode { get { return node("FindGuild"); } }
    }
}

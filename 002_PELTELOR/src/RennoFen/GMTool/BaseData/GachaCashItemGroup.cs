namespace RennoFen.GMTool.BaseData
{
    /// <summary>
    /// A gacha cash-item group: title, icon (sheet name and UV index) and description.
    /// </summary>
    public class GachaCashItemGroup
    {
        private short uvIndex;
        private string iconPath;
        private string title;
        private string description;

        public GachaCashItemGroup(short uvIndex, string iconPath, string title, string description)
        {
            Update(uvIndex, iconPath, title, description);
        }

        public void Update(short uvIndex, string iconPath, string title, string description)
        {
            this.uvIndex = uvIndex;
            this.iconPath = iconPath;
            this.title = title;
            this.description = description;
        }

        public short UVIndex { get { return uvIndex; } }
        public string IconPath { get { return iconPath; } }
        public string Title { get { return title; } }
        public string Description { get { return description; } }
    }
}

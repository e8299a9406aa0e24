namespace RennoFen.GMTool.CommonUtil
{
    /// <summary>
    /// A control that styles itself from the interface settings.
    /// </summary>
    public interface IUControl
    {
        void setUI();
    }

    /// <summary>
    /// How a grid column shows its value.
    /// </summary>
    public enum ColumnType
    {
        String,
        Int,
        /// <summary>Main input column, shown highlighted.</summary>
        주입력
    }
}

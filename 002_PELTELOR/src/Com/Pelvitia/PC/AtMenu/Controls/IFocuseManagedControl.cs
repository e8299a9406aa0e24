using System;

namespace Com.Pelvitia.PC.AtMenu.Controls
{
    /// <summary>
    /// FocuseManagerがフォーカス表示を管理するコントロール。
    /// </summary>
    public interface IFocuseManagedControl
    {
        /// <summary>
        /// フォーカス枠を非表示にする。
        /// </summary>
        void HideFocuse();

        /// <summary>
        /// フォーカスが表示される時に発生する。
        /// </summary>
        event EventHandler FocuseShown;

        /// <summary>
        /// フォーカスが解除される時に発生する。
        /// </summary>
        event EventHandler FocuseHidden;
    }
}

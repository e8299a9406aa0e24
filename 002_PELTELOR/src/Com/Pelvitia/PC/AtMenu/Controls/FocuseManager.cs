namespace Com.Pelvitia.PC.AtMenu.Controls
{
    /// <summary>
    /// フォーカス表示を持つコントロールを一つだけに保つシングルトン。
    /// </summary>
    public class FocuseManager
    {
        private static readonly FocuseManager s_instance = new FocuseManager();

        private IFocuseManagedControl m_focusedControl;

        private FocuseManager()
        {
        }

        public static FocuseManager Instance
        {
            get
            {
                return s_instance;
            }
        }

        /// <summary>
        /// フォーカス表示中のコントロール。別のコントロールが設定されると、前のコントロールのフォーカス表示を消す。
        /// </summary>
        public IFocuseManagedControl FocusedControl
        {
            get
            {
                return m_focusedControl;
            }
            set
            {
                IFocuseManagedControl previous = m_focusedControl;
                m_focusedControl = value;
                if (previous != null && previous != value)
                {
                    previous.HideFocuse();
                }
            }
        }
    }
}

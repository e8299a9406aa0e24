/*
 * Draws a strip of icon buttons and separators into an off-screen device context, copies it to the
 * screen, and turns mouse input into hover and click events. Four parallel arrays, indexed 0 to
 * mintButtons - 1, describe each slot: its bounds, icon, tooltip text and whether it is a
 * separator. The mouse handlers set a hover index and a pressed index, with -1 meaning none, and
 * then call Invalidate so that OnPaint redraws from them. MouseDown records the pressed slot, and
 * MouseUp clears both indexes and then raises ButtonClick.
 */
namespace selmetor.controls;
using System;
using System.Drawing;
using System.Windows.Forms;

public partial class ToolBar : System.Windows.Forms.PictureBox {
    public delegate void ButtonClickEventHandler(object Sender, ButtonClickEventArgs e);

    [System.Runtime.InteropServices.ProgId("ToolBar.ButtonClickEventArgs")]
    public sealed class ButtonClickEventArgs : System.EventArgs {
        public int Index;
        public ButtonClickEventArgs(int Index) {
            this.Index = Index;
        }
    }

    [System.Runtime.InteropServices.ProgId("ToolBar.ToolTipEventArgs")]
    public sealed class ToolTipEventArgs : System.EventArgs {
        public string Text;
        public ToolTipEventArgs(string Text) {
            this.Text = Text;
        }
    }

    public delegate void SetToolTipEventHandler(object Sender, ToolTipEventArgs e);

    /// <summary>
    /// These are parallel per-slot arrays. Every loop reads entries 0 to mintButtons - 1 of each,
    /// so all of them must hold at least that many entries.
    /// </summary>
    private Rectangle[] marrBound;
    private Icon[] marrIcon;
    private string[] marrTooltip;
    private bool[] marrSplitter;
    private int mintWidthSum;
    private int mintButtons;
    private int mhMemBitmap;

    /// <summary>
    /// These are the pressed and hovered slot indexes, with -1 meaning none. When painting, the
    /// pressed state takes precedence over the hover state.
    /// </summary>
    private int mintClickedButton;
    private int mintCurrentButton;
    /// <summary>
    /// Colors are stored as Win32 color integers because the drawing helpers take ints rather than
    /// Color values.
    /// </summary>
    private int mBorderColor;
    private int mFillColor;
    private int mDarkFillColor;
    private int mShadowColor;

    private System.ComponentModel.IContainer components;

    /// <summary>
    /// ButtonClick is raised through ?.Invoke, so a click with no subscribers does nothing.
    /// </summary>
    private ButtonClickEventHandler ButtonClickEvent;

    public event ButtonClickEventHandler ButtonClick {
        add {
            ButtonClickEvent += value;
        }

        remove {
            ButtonClickEvent -= value;
        }
    }

    private SetToolTipEventHandler SetToolTipEvent;

    public event SetToolTipEventHandler SetToolTip {
        add {
            SetToolTipEvent += value;
        }

        remove {
            SetToolTipEvent -= value;
        }
    }

    public ToolBar() {
        this.MouseLeave += ToolBar_MouseLeave;
        this.MouseMove += ToolBar_MouseMove;
        this.MouseDown += ToolBar_MouseDown;
        this.MouseUp += ToolBar_MouseUp;

        //This call is required by the Windows.Forms Designer.
        InitializeComponent();

        //Add any initialization after the InitializeComponent() call
        mintWidthSum = 6;
        mintClickedButton = -1;
        mintCurrentButton = -1;
        mBorderColor = ColorTranslator.ToWin32(Color.FromArgb(8, 36, 107));
        mFillColor = ColorTranslator.ToWin32(Color.FromArgb(181, 190, 214));
        mDarkFillColor = ColorTranslator.ToWin32(Color.FromArgb(132, 146, 181));
        mShadowColor = ColorTranslator.ToWin32(SystemColors.GrayText);
    }

    [System.Diagnostics.DebuggerStepThrough]
    private void InitializeComponent() {
        this.Name = "ToolBar";
    }

    protected override void Dispose(bool disposing) {
        if (disposing) {
            if (!ReferenceEquals(components, null)) {
                components.Dispose();
            }
        }

        base.Dispose(disposing);
    }

    protected override void OnPaint(PaintEventArgs e) {
        int hPen;
        var hDC = e.Graphics.GetHdc();
        var mhMemDC = CreateMemoryDC(hDC);
        var targetDC = mhMemDC;
        const int x1 = 0;
        const int y1 = 0;
        var x2 = ClientSize.Width;
        var y2 = ClientSize.Height;
        // Both gradient ends use the same darkened Control color, so the background is a single
        // flat shade.
        var endColor = common.API.GetDarkColor(ColorTranslator.ToWin32(SystemColors.Control), 0.97f);
        var startColor = common.API.GetDarkColor(ColorTranslator.ToWin32(SystemColors.Control), 0.97f);
        // This is passed by ref, so it is reset to false before each rectangle call in case the
        // callee changed it.
        var hollow = false;
        common.API.DrawRectangle(targetDC, x1, y1, x2, y2, endColor, startColor, ref hollow, 1);
        // These are the grip marks. For i = 1 to 8 a short line runs from x 1 to x 4 at y = i*2+2,
        // which gives y = 4, 6, ... 18.
        var i = 1;
        do {
            common.API.DrawLine(mhMemDC, 1, i * 2 + 2, 4, i * 2 + 2, mShadowColor, 1, 0);
            ++i;
        }
        while (i <= 8);
        var lastIndex = mintButtons - 1;
        for (var index = 0; index <= lastIndex; ++index) {
            if (marrSplitter[index]) {
                common.API.DrawLine(mhMemDC, marrBound[index].Left + 2, 1, marrBound[index].Left + 2, 23, ColorTranslator.ToWin32(Color.Gray), 1, 0);
                continue;
            }

            // A slot with no icon draws nothing, even when it is hovered or pressed.
            if (!ReferenceEquals(marrIcon[index], null)) {
                if (index == mintClickedButton) {
                    hollow = false;
                    common.API.DrawRectangle(mhMemDC, marrBound[index].Left, marrBound[index].Top, marrBound[index].Width, marrBound[index].Height, mBorderColor, mDarkFillColor, ref hollow, 1);
                    common.API.DrawIconEx(mhMemDC, marrBound[index].Left + 4, 4, marrIcon[index].Handle, 16, 16, 0, 0, 3);
                    continue;
                }

                if (index == mintCurrentButton) {
                    hollow = false;
                    common.API.DrawRectangle(mhMemDC, marrBound[index].Left, marrBound[index].Top, marrBound[index].Width, marrBound[index].Height, mBorderColor, mFillColor, ref hollow, 1);
                    // The hover look draws a shadow of the icon at offset 5 and the icon itself at
                    // offset 3, against the normal offset of 4, so the icon looks lifted. The
                    // brush is deleted right after use.
                    hPen = common.API.CreateSolidBrush(mShadowColor);
                    common.API.DrawState(mhMemDC, hPen, 0, marrIcon[index].Handle, 0, marrBound[index].Left + 5, 5, 16, 16, 131);
                    common.API.DeleteObject(hPen);
                    common.API.DrawIconEx(mhMemDC, marrBound[index].Left + 3, 3, marrIcon[index].Handle, 16, 16, 0, 0, 3);
                    continue;
                }

                common.API.DrawIconEx(mhMemDC, marrBound[index].Left + 4, 4, marrIcon[index].Handle, 16, 16, 0, 0, 3);
            }
        }

        // Only the clip rectangle is copied, taken from the same coordinates in the memory DC. The
        // memory DC is deleted and the HDC is released on every paint.
        common.API.BitBlt(hDC, e.ClipRectangle.Left, e.ClipRectangle.Top, e.ClipRectangle.Width, e.ClipRectangle.Height, mhMemDC, e.ClipRectangle.Left, e.ClipRectangle.Top, common.API.SRCCOPY);
        common.API.DeleteDC(mhMemDC);
        common.API.DeleteObject(mhMemBitmap);
        e.Graphics.ReleaseHdc(hDC);
    }

    /// <summary>
    /// Returns a memory DC with a bitmap the size of the client area selected into it. OnPaint
    /// draws into this DC and deletes it when done.
    /// </summary>
    private IntPtr CreateMemoryDC(IntPtr hDC) {
        var mhMemDC = common.API.CreateCompatibleDC(hDC);
        var mhBitmap = common.API.CreateCompatibleBitmap(hDC, ClientSize.Width, ClientSize.Height);
        var mhPrevBitmap = common.API.SelectObject(mhMemDC, mhBitmap.ToInt32());
        mhMemBitmap = mhBitmap.ToInt32();
        common.API.DeleteObject(mhPrevBitmap);
        return mhMemDC;
    }

    /// <summary>
    /// If this runs before MouseUp, the release finds a pressed index of -1 and raises no click.
    /// </summary>
    private void ToolBar_MouseLeave(object sender, EventArgs e) {
        mintCurrentButton = -1;
        mintClickedButton = -1;
        Invalidate();
    }

    private void ToolBar_MouseMove(object sender, MouseEventArgs e) {
        // Hover tracking is frozen while any mouse button is held, so the highlight stays on the
        // pressed slot.
        if (e.Button != MouseButtons.None) {
            return;
        }

        {

            var lastIndex = mintButtons - 1;
            for (var index = 0; index <= lastIndex; index++) {
                // The hit test uses X only and includes both edges. For example, Left 30 and Width
                // 24 match X = 30 through 54. The first match wins, so a shared edge belongs to
                // the left slot.
                if (e.X < marrBound[index].Left || e.X > marrBound[index].Right) {
                    continue;
                }

                // The tooltip event fires only when the hovered slot changes, not on every move.
                if (mintCurrentButton != index) {
                    mintCurrentButton = index;
                    SetToolTipEvent?.Invoke(this, new ToolTipEventArgs(marrTooltip[index]));
                }

                break;
            }

            // Moving into a gap keeps the previous index. The empty tooltip is therefore sent only
            // when no slot has been hovered since the last leave or release.
            if (mintCurrentButton == -1) {
                SetToolTipEvent?.Invoke(this, new ToolTipEventArgs(""));
            }
        }

        Invalidate();
    }

    private void ToolBar_MouseDown(object sender, MouseEventArgs e) {
        if (e.Button != MouseButtons.Left) {
            return;
        }

        {
            var lastIndex = mintButtons - 1;
            for (var index = 0; index <= lastIndex; index++) {
                // This uses the same inclusive, X-only hit test as MouseMove. A press in a gap
                // leaves the pressed index unchanged.
                if (e.X < marrBound[index].Left || e.X > marrBound[index].Right) {
                    continue;
                }

                mintClickedButton = index;
                break;
            }
        }
        Invalidate();
    }

    private void ToolBar_MouseUp(object sender, MouseEventArgs e) {
        // The index is read before both indexes are reset. The click fires wherever the pointer is
        // released, and nothing is raised for -1 or for a separator.
        var buttonIndex = mintClickedButton;
        mintClickedButton = -1;
        mintCurrentButton = -1;
        Invalidate();

        if (buttonIndex < 0 || marrSplitter[buttonIndex]) {
            return;
        }

        ButtonClickEvent?.Invoke(this, new ButtonClickEventArgs(buttonIndex));
    }
}

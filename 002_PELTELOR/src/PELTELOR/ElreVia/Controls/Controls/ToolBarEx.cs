/*
 * Owner-drawn toolbar that paints each visible button itself. On every paint, GetButtonState
 * derives None, Hover or Pressed for a button from the pointer position, the button's Pushed flag
 * and the button captured by a left press. That state selects the background fill and how the
 * image is drawn. A press captures the mouse and remembers the button until release, so dragging
 * off a pressed button shows it as hovered. Colors and the idle brush are built once in the
 * constructor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public class ToolBarEx : ToolBar
    {
        public ToolBarEx()
        {
            // UserPaint hands all drawing to OnPaint; the other two styles avoid flicker from
            // separate background erasing and unbuffered drawing.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.UserPaint, true);

            // Colors must exist before the brushes, since the idle brush is derived from
            // _colorBack.
            this.DefineColors();
            this.DefineBrushes();
        }

        /// <summary>
        /// The base is not called, so only what PaintButton draws appears.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            foreach (ToolBarButton button in this.Buttons)
            {
                if (button.Visible == true)
                {
                    this.PaintButton(e.Graphics, button);
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // Only a left press on a non-separator button starts capture, and the first button
            // containing the point is taken.
            if (e.Button == MouseButtons.Left)
            {
                foreach (ToolBarButton button in this.Buttons)
                {
                    if (button.Rectangle.Contains(e.X, e.Y) == true &&
                        button.Style != ToolBarButtonStyle.Separator)
                    {
                        // Capturing the mouse makes the release arrive here even when it happens
                        // outside the toolbar, so the pressed state can be cleared.
                        Capture = true;
                        _capturedButton = button;
                        Invalidate();
                        // Update paints immediately, so the pressed look shows without waiting for
                        // the message queue.
                        Update();
                        return;
                    }
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // Any button release clears the capture and redraws every button in its idle or hover
            // state.
            Capture = false;
            _capturedButton = null;
            Invalidate();
            Update();
        }

        private void DefineColors()
        {
            _colorHighlightDark = SystemColors.Highlight;
            // The highlight color at alpha 95 for the pressed fill and 70 for the hover fill, so
            // the white underneath shows through.
            _colorHighlightMedium = Color.FromArgb(95, _colorHighlightDark);
            _colorHighlightLight = Color.FromArgb(70, _colorHighlightDark);
            _colorBack = SystemColors.Control;
        }

        private void DefineBrushes()
        {
            // Derived from the control color and white; drawn over a white fill for buttons in the
            // None state.
            _brushControlL = new SolidBrush(ControlsContrib.Common.ColorHelper.CalculateColor(_colorBack, Color.White, 200));
        }

        /// <summary>
        /// Separators get their background, then a vertical line, and no image.
        /// </summary>
        private void PaintButton(Graphics g, ToolBarButton button)
        {
            ToolBarButtonState state = this.GetButtonState(button);

            this.PaintButtonBackground(g, button, state);

            if (button.Style == ToolBarButtonStyle.Separator)
            {
                this.PaintSeparator(g, button);
                return;
            }

            this.PaintImage(g, button, state);
        }

        /// <summary>
        /// Every fill goes over opaque white first, so the translucent colors blend the same way
        /// whatever the toolbar background is.
        /// </summary>
        private void PaintButtonBackground(Graphics g, ToolBarButton button, ToolBarButtonState state)
        {
            Rectangle rect;
            switch (state)
            {
                case ToolBarButtonState.None:
                    g.FillRectangle(Brushes.White, button.Rectangle);
                    g.FillRectangle(_brushControlL, button.Rectangle);
                    break;
                case ToolBarButtonState.Hover:
                    // Shrunk by 1 px because DrawRectangle outlines one pixel past the width and
                    // height, which would put the right and bottom border outside the button.
                    rect = button.Rectangle;
                    rect.Width -= 1;
                    rect.Height -= 1;
                    using (Pen pen = new Pen(_colorHighlightDark))
                    {
                        g.FillRectangle(Brushes.White, rect);
                        using (SolidBrush brush = new SolidBrush(_colorHighlightLight))
                        {
                            g.FillRectangle(brush, rect);
                            g.DrawRectangle(pen, rect);
                        }
                        if (button.Style == ToolBarButtonStyle.DropDownButton)
                        {
                            // Separates the drop-down part, the last 11 px, from the main button.
                            g.DrawLine(pen, rect.Right - 11, rect.Top, rect.Right - 11, rect.Bottom);
                        }
                    }
                    break;
                case ToolBarButtonState.Pressed:
                    rect = button.Rectangle;
                    rect.Width -= 1;
                    rect.Height -= 1;
                    using (Pen pen = new Pen(_colorHighlightDark))
                    {
                        g.FillRectangle(Brushes.White, rect);
                        using (SolidBrush brush = new SolidBrush(_colorHighlightMedium))
                        {
                            g.FillRectangle(brush, rect);
                            g.DrawRectangle(pen, rect);
                        }
                        if (button.Style == ToolBarButtonStyle.DropDownButton)
                        {
                            g.DrawLine(pen, rect.Right - 11, rect.Top, rect.Right - 11, rect.Bottom);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Draws nothing when there is no image list or the index is out of range; otherwise the
        /// image is centered in the button rectangle.
        /// </summary>
        private void PaintImage(Graphics g, ToolBarButton button, ToolBarButtonState state)
        {
            Image image = null;
            if (this.ImageList != null &&
                button.ImageIndex >= 0 && button.ImageIndex < this.ImageList.Images.Count)
            {
                image = this.ImageList.Images[button.ImageIndex];
            }
            if (image == null)
            {
                return;
            }
            int xImage = button.Rectangle.Left + button.Rectangle.Width / 2 - image.Width / 2;
            int yImage = button.Rectangle.Top + button.Rectangle.Height / 2 - image.Height / 2;
            // With drop-down arrows shown, the image moves 6 px left to make room for a small down
            // arrow built from three lines, 5, 3 and 1 px wide, near the right edge.
            if (button.Style == ToolBarButtonStyle.DropDownButton && this.DropDownArrows == true)
            {
                xImage -= 6;
                g.DrawLine(Pens.Black, button.Rectangle.Right - 9, button.Rectangle.Top + button.Rectangle.Height / 2 - 1,
                    button.Rectangle.Right - 5, button.Rectangle.Top + button.Rectangle.Height / 2 - 1);
                g.DrawLine(Pens.Black, button.Rectangle.Right - 8, button.Rectangle.Top + button.Rectangle.Height / 2,
                    button.Rectangle.Right - 6, button.Rectangle.Top + button.Rectangle.Height / 2);
                g.DrawLine(Pens.Black, button.Rectangle.Right - 7, button.Rectangle.Top + button.Rectangle.Height / 2,
                    button.Rectangle.Right - 7, button.Rectangle.Top + button.Rectangle.Height / 2 + 1);
            }
            if (button.Enabled == true)
            {
                switch (state)
                {
                    // Idle buttons show a lightened copy. Each channel c becomes c + 76 - ((c +
                    // 32) / 64) * 19 with integer division: 0 becomes 76, 128 becomes 166 and 255
                    // stays 255. Only pixels exactly equal to ARGB 0,0,0,0 are left as they are,
                    // and the copy is disposed after drawing.
                    case ToolBarButtonState.None:
                        Bitmap noHoverImage = new Bitmap(image);
                        Color transparentE = Color.FromArgb(0, 0, 0, 0);
                        for (int x = 0; x < image.Width; x++)
                        {
                            for (int y = 0; y < image.Height; y++)
                            {
                                Color pixE = noHoverImage.GetPixel(x, y);
                                if (pixE != transparentE)
                                {
                                    int bR = pixE.R + 76 - ((pixE.R + 32) / 64) * 19;
                                    int bG = pixE.G + 76 - ((pixE.G + 32) / 64) * 19;
                                    int bB = pixE.B + 76 - ((pixE.B + 32) / 64) * 19;
                                    pixE = Color.FromArgb(bR, bG, bB);
                                    noHoverImage.SetPixel(x, y, pixE);
                                }
                            }
                        }
                        g.DrawImage(noHoverImage, xImage, yImage);
                        noHoverImage.Dispose();
                        break;
                    // Hover draws a flat single-color silhouette of the image 1 px down and right,
                    // then the original 1 px up and left, so the icon appears raised above a
                    // shadow.
                    case ToolBarButtonState.Hover:
                        Bitmap hoverImage = new Bitmap(image);
                        Color hoverC = Color.FromArgb(154, 156, 146);
                        Color transparentC = Color.FromArgb(0, 0, 0, 0);
                        for (int x = 0; x < image.Width; x++)
                        {
                            for (int y = 0; y < image.Height; y++)
                            {
                                if (hoverImage.GetPixel(x, y) != transparentC)
                                {
                                    hoverImage.SetPixel(x, y, hoverC);
                                }
                            }
                        }
                        g.DrawImage(hoverImage, xImage + 1, yImage + 1);
                        hoverImage.Dispose();
                        g.DrawImage(image, xImage - 1, yImage - 1);
                        break;
                    // Pressed draws the unmodified image at its centered position.
                    case ToolBarButtonState.Pressed:
                        g.DrawImage(image, xImage, yImage);
                        break;
                }
                return;
            }
            // Disabled buttons use the standard greyed rendering whatever their state.
            ControlPaint.DrawImageDisabled(g, image, xImage,
                yImage, SystemColors.HighlightText);
        }

        /// <summary>
        /// One-pixel vertical line through the horizontal middle, drawn darker than the toolbar
        /// background.
        /// </summary>
        private void PaintSeparator(Graphics g, ToolBarButton button)
        {
            int x = (button.Rectangle.Left + button.Rectangle.Right) / 2;
            int y1 = button.Rectangle.Top;
            int y2 = button.Rectangle.Bottom - 1;
            using (Pen pen = new Pen(ControlPaint.Dark(this.BackColor)))
            {
                g.DrawLine(pen, x, y1, x, y2);
            }
        }

        /// <summary>
        /// Example: with no capture, a Pushed toggle button under the pointer shows Hover, not
        /// Pressed; while another button is captured, it shows Pressed again.
        /// </summary>
        private ToolBarButtonState GetButtonState(ToolBarButton button)
        {
            if (button.Style == ToolBarButtonStyle.Separator)
            {
                return ToolBarButtonState.None;
            }

            // The pointer position is read at paint time, so states reflect where the mouse is
            // when the toolbar is drawn.
            Point p = this.PointToClient(Control.MousePosition);

            if (_capturedButton == null)
            {
                if (button.Rectangle.Contains(p) == true)
                {
                    return ToolBarButtonState.Hover;
                }
                else if (button.Pushed == false)
                {
                    return ToolBarButtonState.None;
                }
                else
                {
                    return ToolBarButtonState.Pressed;
                }
            }
            else
            {
                // The captured button looks pressed only while the pointer is still over it.
                if (_capturedButton == button)
                {
                    if (button.Rectangle.Contains(p) == true)
                    {
                        return ToolBarButtonState.Pressed;
                    }
                    else
                    {
                        return ToolBarButtonState.Hover;
                    }
                }
                else
                {
                    if (button.Pushed == false)
                    {
                        return ToolBarButtonState.None;
                    }
                    else
                    {
                        return ToolBarButtonState.Pressed;
                    }
                }
            }
        }

        private Color _colorHighlightDark;
        private Color _colorHighlightMedium;
        private Color _colorHighlightLight;
        private Color _colorBack;
        private SolidBrush _brushControlL;
        /// <summary>
        /// Button under a left press until the next mouse-up, null otherwise; GetButtonState reads
        /// it to choose between its two branches.
        /// </summary>
        private ToolBarButton _capturedButton;
    }
}

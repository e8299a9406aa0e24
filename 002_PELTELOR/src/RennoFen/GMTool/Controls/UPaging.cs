/*
 * Pages ten rows per page and shows the page numbers in blocks of five. The owner sets TotalCount
 * and CPage, then calls SetPagingText to redraw. Each click handler updates the current page and
 * block start, raises PageChange, then redraws.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RennoFen.GMTool.Controls
{
    public partial class UPaging : UserControl
    {
        private int totalCount = 0;
        /// <summary>
        /// First page number of the block of five now on screen: 1, 6, 11 and so on.
        /// </summary>
        private int startPage = 1;
        /// <summary>
        /// First page of the last block, set by TotalCount; for 13 pages it is 11.
        /// </summary>
        private int endStartPage = 1;
        /// <summary>
        /// Last page number; never below 1, because of how TotalCount computes it.
        /// </summary>
        private int endPage = 1;

        /// <summary>
        /// Current page, 1-based; set by clicks or by the CPage property.
        /// </summary>
        private int cPage = 1;

        private Font ActiveFont = new Font("Tahoma", 8.25f, FontStyle.Bold);
        private Font DeactiveFont = new Font("Tahoma", 8.25f, FontStyle.Regular);

        public UPaging()
        {
            InitializeComponent();

            // Thumbnails are 21 by 21 to match the size of the arrow labels.
            this.lblFirst.Image = Properties.Resources.Backward.GetThumbnailImage(21, 21, null, IntPtr.Zero);
            this.lblPrev.Image = Properties.Resources.Left.GetThumbnailImage(21, 21, null, IntPtr.Zero);
            this.lblNext.Image = Properties.Resources.Right.GetThumbnailImage(21, 21, null, IntPtr.Zero);
            this.lblEnd.Image = Properties.Resources.Forward.GetThumbnailImage(21, 21, null, IntPtr.Zero);

            // All five number labels share one handler, which reads the page from the clicked
            // label's text.
            this.lblPage1.Click += new EventHandler(lblPage_Click);
            this.lblPage2.Click += new EventHandler(lblPage_Click);
            this.lblPage3.Click += new EventHandler(lblPage_Click);
            this.lblPage4.Click += new EventHandler(lblPage_Click);
            this.lblPage5.Click += new EventHandler(lblPage_Click);

            this.lblFirst.Click += new EventHandler(lblFirst_Click);
            this.lblPrev.Click += new EventHandler(lblPrev_Click);
            this.lblNext.Click += new EventHandler(lblNext_Click);
            this.lblEnd.Click += new EventHandler(lblEnd_Click);
        }

        /// <summary>
        /// 마지막 페이지로 이동한다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lblEnd_Click(object sender, EventArgs e)
        {
            // Shows the last block and selects its final page; with 13 pages, startPage becomes 11
            // and cPage 13.
            startPage = endStartPage;

            cPage = endPage;

            // PageChange is raised before redrawing, so a handler that sets TotalCount or CPage
            // changes what SetPagingText then shows.
            if (PageChange != null)
            {
                PageChange(this, new PageChangeEventArgs(cPage));
            }

            SetPagingText();
        }

        /// <summary>
        /// 다음  5페이지로 이동한다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lblNext_Click(object sender, EventArgs e)
        {
            // Before the last block, advance one block and select its first page; on the last
            // block, select the last page. With 13 pages, startPage 6 becomes 11, then a second
            // click selects 13.
            if (startPage < endStartPage)
            {
                startPage += 5;

                cPage = startPage;
            }
            else
            {
                cPage = endPage;
            }

            if (PageChange != null)
            {
                PageChange(this, new PageChangeEventArgs(cPage));
            }

            SetPagingText();
        }

        /// <summary>
        /// 이전 5페이지로 이동한다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lblPrev_Click(object sender, EventArgs e)
        {
            // On the first block startPage stays 1, so the click selects page 1.
            if (startPage > 1)
            {
                startPage -= 5;
            }

            cPage = startPage;

            if (PageChange != null)
            {
                PageChange(this, new PageChangeEventArgs(cPage));
            }

            SetPagingText();
        }

        /// <summary>
        /// 처음 페이지로 이동한다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lblFirst_Click(object sender, EventArgs e)
        {
            cPage = 1;
            startPage = 1;

            if (PageChange != null)
            {
                PageChange(this, new PageChangeEventArgs(cPage));
            }

            SetPagingText();
        }

        private void lblPage_Click(object sender, EventArgs e)
        {
            // The number slots only show pages of the current block, so startPage stays as it is.
            cPage = Convert.ToInt32((sender as Label).Text);

            if (PageChange != null)
            {
                PageChange(this, new PageChangeEventArgs(cPage));
            }

            SetPagingText();
        }

        public void SetPagingText()
        {
            // A single page, including TotalCount 0, hides every child, separators included.
            if (endPage == 1)
            {
                foreach (Control ctl in this.Controls)
                {
                    ctl.Visible = false;
                }

                return;
            }

            foreach (Control ctl in this.Controls)
            {
                ctl.Visible = true;
            }

            // With five pages or fewer all fit in one block, so the arrows are hidden while the
            // separators stay visible.
            if (endPage < 6)
            {
                this.lblFirst.Visible = false;
                this.lblPrev.Visible = false;
                this.lblNext.Visible = false;
                this.lblEnd.Visible = false;
            }
            else
            {
                this.lblFirst.Visible = true;
                this.lblPrev.Visible = true;
                this.lblNext.Visible = true;
                this.lblEnd.Visible = true;
            }

            // Maps pages startPage to startPage+4 onto slots lblPage1 to lblPage5 by control name.
            // Slots past endPage are hidden; with startPage 11 and endPage 13, slots 4 and 5 are
            // hidden.
            for (int i = startPage, j = startPage + 4; i <= j; i++)
            {
                if (i > endPage)
                {
                    this.Controls[@"lblPage" + (i - startPage + 1)].Visible = false;
                }
                else
                {
                    this.Controls[@"lblPage" + (i - startPage + 1)].Visible = true;

                    if (cPage == i)
                    {
                        this.Controls[@"lblPage" + (i - startPage + 1)].ForeColor = Color.SteelBlue;
                        this.Controls[@"lblPage" + (i - startPage + 1)].Font = ActiveFont;
                    }
                    else
                    {
                        this.Controls[@"lblPage" + (i - startPage + 1)].ForeColor = Color.Gray;
                        this.Controls[@"lblPage" + (i - startPage + 1)].Font = DeactiveFont;
                    }

                    this.Controls[@"lblPage" + (i - startPage + 1)].Text = i.ToString();
                }
            }
        }

        /// <summary>
        /// 현재 페이지
        /// </summary>
        public int CPage
        {
            get { return cPage; }
            set
            {
                cPage = value;
                // Rounds down to the start of the page's block; cPage 13 gives 12/5 = 2, so
                // startPage is 11. No redraw happens here.
                startPage = ((cPage - 1) / 5) * 5 + 1;
            }
        }

        /// <summary>
        /// 페이지 변경 이벤트
        /// </summary>
        public event EventHandler<PageChangeEventArgs> PageChange;

        /// <summary>
        /// 전체 건수 (숫자로 입력 합니다.)
        /// </summary>
        public int TotalCount
        {
            get { return totalCount; }
            set
            {
                totalCount = value;
                // Integer division at ten rows per page: 47 rows give 5 pages and 123 give 13.
                // Zero rows give (-1)/10 = 0, so 1 page.
                endPage = (totalCount - 1) / 10 + 1;
                // 13 pages give 12/5*5+1 = 11.
                endStartPage = (endPage - 1) / 5 * 5 + 1;
            }
        }
    }
}

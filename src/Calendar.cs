/*
 * Shows one month as a grid of whole weeks in a custom-drawn control, with a header row of weekday
 * names and one selectable cell per day. CalcInfo turns yearMonth and startDow into the grid's
 * first and last dates and its row count. Painting goes through a cached bitmap that Draw refills
 * only when the redraw flag is set, and DrawHeader recomputes the header and cell sizes that mouse
 * hit-testing later reads. The selection is a row and column counted from firstDate; clicks, arrow
 * keys and the YearMonth, StartDow and ActiveDate setters move it and raise
 * ActiveItemChangedEvent. Per-day items are created on demand by GetItem and kept in a dictionary
 * keyed by date.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace MorePower
{
    public class Calendar : System.Windows.Forms.Control
    {
        /// <summary>
        /// Indexed by the integer value of DayOfWeek, so Sunday comes first.
        /// </summary>
        private static readonly string[] dowString = { "日", "月", "火", "水", "木", "金", "土" };

        /// <summary>
        /// Set whenever the picture must be rebuilt; OnPaint clears it after Draw, and otherwise
        /// only copies the cached bitmap to the screen.
        /// </summary>
        private bool redraw = true;
        private Bitmap bmp;
        private Bitmap wheelImage;
        private Bitmap memoImage;

        /// <summary>
        /// Always the first day of the shown month at midnight, since both setters rebuild it from
        /// year and month only.
        /// </summary>
        private DateTime yearMonth;
        private DayOfWeek startDow;

        /// <summary>
        /// firstDate and lastDate bound the whole grid, including the days of neighbouring months
        /// that fill the first and last weeks; firstDate always falls on startDow.
        /// </summary>
        private DateTime firstDate;
        private DateTime lastDate;
        private int numRows;
        /// <summary>
        /// headerHeight, cellWidth and cellHeight are set by DrawHeader on each redraw and hold 1
        /// until the first paint; hit-testing uses whatever values the last drawing left.
        /// </summary>
        private int headerHeight;
        private int cellWidth;
        private int cellHeight;

        /// <summary>
        /// The selected date is firstDate plus activeRow * 7 + activeCol days.
        /// </summary>
        private int activeRow;
        private int activeCol;
        /// <summary>
        /// Set only by a mouse press on a day cell, so OnDoubleClick ignores double-clicks that
        /// start in the header or outside the grid.
        /// </summary>
        private bool doubleClickEnabled;

        /// <summary>
        /// Keys are dates with no time part; entries are added lazily by GetItem and stay until
        /// Clear.
        /// </summary>
        private Dictionary<DateTime, CalendarItem> items = new Dictionary<DateTime, CalendarItem>();

        private System.ComponentModel.IContainer components;

        public event EventHandler ActiveItemChangedEvent;
        public event EventHandler ActiveYearMonthChangedEvent;

        public Calendar()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // CalcInfo reads yearMonth and startDow, so both must be set before it runs.
            DateTime dt = DateTime.Now;
            yearMonth = new DateTime(dt.Year, dt.Month, 1);
            startDow = DayOfWeek.Sunday;
            numRows = 0;
            headerHeight = 1;
            cellWidth = 1;
            cellHeight = 1;
            activeRow = 0;
            activeCol = 0;
            doubleClickEnabled = false;

            CalcInfo();

            wheelImage = Properties.Resources.WheelImage;
            // White pixels become transparent so the icons take the colour of the cell behind
            // them, including the highlighted one.
            wheelImage.MakeTransparent(Color.White);

            memoImage = Properties.Resources.MemoImage;
            memoImage.MakeTransparent(Color.White);
        }

        public DateTime YearMonth
        {
            get { return this.yearMonth; }
            set
            {
                // Only year and month are kept, so any day within a month selects that month.
                DateTime ym = new DateTime(value.Year, value.Month, 1);

                if (ym != yearMonth)
                {
                    this.yearMonth = ym;
                    CalcInfo();
                    // The selection goes back to the top-left cell, which is firstDate and may
                    // belong to the previous month.
                    activeRow = 0;
                    activeCol = 0;
                    redraw = true;
                    Invalidate();
                    // Both events fire because the month changed and the selected date moved with
                    // it.
                    this.FireActiveYearMonthChanged();
                    this.FireActiveItemChanged();
                }
            }
        }

        public DayOfWeek StartDow
        {
            get { return this.startDow; }
            set
            {
                if (this.startDow != value)
                {
                    // Read before startDow changes, because the getter depends on firstDate, which
                    // CalcInfo moves.
                    DateTime active = ActiveDate;
                    this.startDow = value;
                    CalcInfo();
                    redraw = true;
                    Invalidate();
                    // The selected date stays selected; its month is shown if it lay outside this
                    // one.
                    this.ActiveDate = active;
                }
            }
        }

        public DateTime FirstDate
        {
            get { return this.firstDate; }
        }

        public DateTime LastDate
        {
            get { return this.lastDate; }
        }

        public DateTime ActiveDate
        {
            // Example: activeRow 2 and activeCol 3 give firstDate plus 17 days.
            get { return firstDate.AddDays(activeRow * 7 + activeCol); }
            set
            {
                // Switches to the value's month first, so the date always lands inside the rebuilt
                // grid and days is never negative.
                DateTime ym = new DateTime(value.Year, value.Month, 1);

                if (ym != yearMonth)
                {
                    this.yearMonth = ym;
                    CalcInfo();
                    this.FireActiveYearMonthChanged();
                }

                // Only whole days count, so a time of day on value is ignored. Example: 10 days
                // after firstDate gives row 1, column 3.
                int days = value.Subtract(firstDate).Days;
                activeRow = days / 7;
                activeCol = days % 7;
                redraw = true;
                Invalidate();
                this.FireActiveItemChanged();
            }
        }

        public CalendarItem ActiveItem
        {
            get
            {
                // Returns null only for a position outside the grid; otherwise GetItem creates the
                // item if it does not exist yet.
                if (activeRow >= 0 && activeRow < numRows &&
                    activeCol >= 0 && activeCol < 7)
                {
                    return GetItem(firstDate.AddDays(activeRow * 7 + activeCol));
                }

                return null;
            }
        }

        public void RefreshItem(CalendarItem item)
        {
            // Only dates within the shown grid, spill-over days included, cause a repaint.
            if (item.Date >= firstDate && item.Date <= lastDate) {
                redraw = true;
                Invalidate();
            }
        }

        private DayOfWeek EndDow
        {
            // The day shown in the last column. Example: startDow Monday (1) gives (1 + 6) % 7 =
            // 0, Sunday.
            get { return (DayOfWeek)(((int)startDow + 6) % 7); }
        }

        /// <summary>
        /// Never returns null: a missing date gets a new empty item that is stored, so calling it
        /// for many dates grows the dictionary.
        /// </summary>
        public CalendarItem GetItem(DateTime dt)
        {
            CalendarItem item;
            DateTime key = TrimTime(dt);

            if (items.ContainsKey(key))
            {
                item = items[key];
            }
            else
            {
                item = new CalendarItem(key);
                items.Add(key, item);
            }

            return item;
        }

        public void Clear()
        {
            // Does not set redraw, so the screen keeps the cached picture until something else
            // forces a redraw.
            items.Clear();
        }

        public bool PointInHeader(Point pt)
        {
            return (pt.Y < headerHeight);
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            Rectangle rcClient = ClientRectangle;

            // The cached bitmap is recreated whenever the client size changes, which also forces a
            // full redraw.
            if (bmp == null || bmp.Size != rcClient.Size)
            {
                if (bmp != null)
                {
                    bmp.Dispose();
                }

                bmp = new Bitmap(rcClient.Size.Width, rcClient.Size.Height, pe.Graphics);
                redraw = true;
            }

            Graphics g = Graphics.FromImage(bmp);

            if (redraw)
            {
                this.Draw(g, rcClient);
                redraw = false;
            }

            pe.Graphics.DrawImage(bmp, new Point(0, 0));
            g.Dispose();
        }

        private void Draw(Graphics g, Rectangle rcClient)
        {
            int row, col;
            Rectangle rcCell;

            // Fills the strip right of and below the grid left over by integer cell sizes;
            // painting reads Parent, so it expects the control to sit in a parent.
            SolidBrush brBkg = new SolidBrush(Parent.BackColor);
            g.FillRectangle(brBkg, rcClient);
            brBkg.Dispose();

            Pen penBorder = new Pen(Color.Black);
            Font font = new Font("MS UI Gothic", 9.0f, FontStyle.Regular);
            Font fontBold = new Font("MS UI Gothic", 9.0f, FontStyle.Bold);
            SolidBrush brBlack = new SolidBrush(Color.Black);
            SolidBrush brRed = new SolidBrush(Color.Red);
            SolidBrush brWhite = new SolidBrush(Color.White);
            SolidBrush brYellow = new SolidBrush(Color.FromArgb(255, 255, 192));

            StringFormat format = new StringFormat();

            // Must run before the cell loop, because it sets headerHeight, cellWidth and
            // cellHeight that the loop uses.
            this.DrawHeader(g, rcClient, fontBold, brBlack, penBorder);

            rcCell = new Rectangle(rcClient.Left, headerHeight, cellWidth, cellHeight);

            for (row = 0; row < numRows; row++)
            {
                rcCell.X = rcClient.Left;

                for (col = 0; col < 7; col++)
                {
                    // The selected cell gets a bold font and a pale yellow fill.
                    if (row == activeRow && col == activeCol)
                    {
                        this.DrawCell(g, rcCell, row, col, fontBold, format, brBlack, brRed, penBorder, brYellow);
                    }
                    else
                    {
                        this.DrawCell(g, rcCell, row, col, font, format, brBlack, brRed, penBorder, brWhite);
                    }

                    rcCell.X += cellWidth;
                }

                rcCell.Y += cellHeight;
            }

            penBorder.Dispose();
            font.Dispose();
            fontBold.Dispose();
            brBlack.Dispose();
            brRed.Dispose();
            brWhite.Dispose();
            brYellow.Dispose();
            format.Dispose();
        }

        private void DrawHeader(Graphics g, Rectangle rcClient,
                                Font font, SolidBrush brText, Pen penBorder)
        {
            int col;
            SolidBrush brCell = new SolidBrush(Color.LightGray);
            Rectangle rcCell;
            StringFormat format = new StringFormat();

            SizeF size = g.MeasureString("0", font);
            // Text height rounded to the nearest pixel, plus 2 pixels of padding.
            headerHeight = (int)(size.Height + 0.5);
            headerHeight += 2;
            // One pixel is held back so the right and bottom borders stay inside the client area.
            // Example: a width of 701 gives cells 100 wide. numRows is at least 4 after CalcInfo,
            // so the next line never divides by zero.
            cellWidth = (rcClient.Width - 1) / 7;
            cellHeight = (rcClient.Height - 1 - headerHeight) / numRows;

            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Far;

            rcCell = new Rectangle(rcClient.Left, rcClient.Top, cellWidth, headerHeight);

            for (col = 0; col < 7; col++) {
                // The border is drawn after ResetClip so its right and bottom edges are not
                // clipped away.
                g.SetClip(rcCell);
                g.FillRectangle(brCell, rcCell);
                // firstDate always falls on startDow, so column 0 is labelled with startDow and
                // the rest follow in weekday order.
                string str = dowString[((int)firstDate.DayOfWeek + col) % 7];
                g.DrawString(str, font, brText,
                             rcCell.Left + cellWidth / 2, rcCell.Bottom,
                             format);
                g.ResetClip();
                g.DrawRectangle(penBorder, rcCell);
                rcCell.X += cellWidth;
            }

            brCell.Dispose();
            format.Dispose();
        }

        private void DrawCell(Graphics g,
                              Rectangle rcCell,
                              int row, int col,
                              Font font,
                              StringFormat format,
                              SolidBrush brBlack, SolidBrush brRed,
                              Pen penBorder, SolidBrush brCell)
        {
            int i, offset, imageOffset, memoOffset;
            int itemOffset;
            int lineHeight;

            String text = "00";
            SizeF size = g.MeasureString(text, font);
            // Width of two digits, the widest day number, so icons start to the right of it.
            offset = (int)(size.Width + 0.5);
            imageOffset = rcCell.Left + offset + wheelImage.Width / 2;
            lineHeight = (int)(size.Height + 0.5);
            // Item text starts below the day line: line height plus a quarter, but no less than
            // the wheel icon height. Example: a 12-pixel line gives 15, raised to 16 if the icon
            // is 16 tall, then measured from the cell top plus 1.
            itemOffset = lineHeight;
            itemOffset += lineHeight / 4;
            if (itemOffset < wheelImage.Height)
            {
                itemOffset = wheelImage.Height;
            }
            itemOffset += rcCell.Top + 1;

            g.SetClip(rcCell);
            g.FillRectangle(brCell, rcCell);

            int dayOffset = row * 7 + col;
            // firstDate has no time part, so dt matches the trimmed dictionary keys.
            DateTime dt = firstDate.AddDays(dayOffset);
            text = dt.Day.ToString();

            format.Alignment = StringAlignment.Near;
            format.LineAlignment = StringAlignment.Near;

            // Sunday numbers are red whatever column they fall in.
            if (dt.DayOfWeek == DayOfWeek.Sunday)
            {
                g.DrawString(text, font, brRed,
                             rcCell.Left + 2, rcCell.Top + 2, format);
            }
            else
            {
                g.DrawString(text, font, brBlack,
                             rcCell.Left + 2, rcCell.Top + 2, format);
            }


            // Only dates already requested through GetItem have an entry; other cells show just
            // the day number.
            if (items.ContainsKey(dt))
            {
                CalendarItem item = items[dt];
                // One wheel icon per day, then for each sampling an optional name line and a line
                // with distance and TSS rounded to whole numbers.
                if (item.NumSamplingData > 0)
                {
                    g.DrawImage(wheelImage, imageOffset, rcCell.Top + 1);
                    imageOffset += wheelImage.Width;

                    for (i = 0; i < item.NumSamplingData; i++)
                    {
                        SamplingData sampling = item.GetSamplingData(i);
                        text = sampling.Name;

                        if (text.Length > 0)
                        {
                            g.DrawString(text, font, brBlack,
                                         rcCell.Left + 2, itemOffset, format);
                            itemOffset += lineHeight;
                        }

                        text = string.Format("({0:f0}km, {1:f0}TSS)", sampling.TotalDistance, sampling.Tss);
                        g.DrawString(text, font, brBlack,
                                     rcCell.Left + 2, itemOffset, format);
                        itemOffset += lineHeight;
                    }
                }

                if (item.CalendarData != null && item.CalendarData.Memo.Length > 0)
                {
                    // The memo icon sits right of the wheel icon when both are present; memo text
                    // follows the last sampling line and the clip cuts off whatever passes the
                    // cell.
                    g.DrawImage(memoImage, imageOffset, rcCell.Top + 1);
                    imageOffset += memoImage.Width;
                    g.DrawString(item.CalendarData.Memo, font, brBlack,
                                 rcCell.Left + 2, itemOffset, format);
                }
            }

            g.ResetClip();
            g.DrawRectangle(penBorder, rcCell);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Cell sizes depend on the client size, so the grid must be drawn again.
            redraw = true;
            Invalidate();
        }

        /// <summary>
        /// Left empty so the default background erase is skipped; Draw covers the whole client area
        /// and the bitmap is copied over it.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }

        /// <summary>
        /// Arrow keys are claimed as input so they reach OnKeyDown instead of moving focus to
        /// another control.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                    return true;
            }

            return false;
        }

        private void CalcInfo()
        {
            int diff;

            // 1行目の開始日付 [換算日付法]
            if (yearMonth.DayOfWeek == startDow)
            {
                diff = 0;
            }
            else if (yearMonth.DayOfWeek > startDow)
            {
                // diff counts the days the first of the month lies after startDow. Example: a
                // month starting on Wednesday (3) with startDow Sunday (0) gives 3; with startDow
                // Friday (5) the else branch gives 3 - 5 + 7 = 5.
                diff = yearMonth.DayOfWeek - startDow;
            }
            else
            {
                diff = yearMonth.DayOfWeek - startDow + 7;
            }

            firstDate = yearMonth.AddDays(-diff);

            // 指定した月の月末日
            DateTime endDate = yearMonth.AddMonths(1);
            endDate = endDate.AddDays(-1);

            // diff here counts the days after the month end until the week closes on EndDow.
            // Example: startDow Sunday makes EndDow Saturday (6), so a month ending on Thursday
            // (4) adds 2; with startDow Monday, EndDow is Sunday (0), giving 0 + 7 - 4 = 3.
            if (endDate.DayOfWeek == EndDow)
            {
                diff = 0;
            }
            else if (endDate.DayOfWeek > EndDow)
            {
                diff = (int)EndDow + 7 - (int)endDate.DayOfWeek;
            }
            else
            {
                diff = (int)EndDow - (int)endDate.DayOfWeek;
            }

            lastDate = endDate.AddDays(diff);

            TimeSpan span = lastDate.Subtract(firstDate);
            // The span always covers whole weeks, so this divides evenly: 35 days give 5 rows, and
            // results run from 4 to 6.
            numRows = (span.Days + 1) / 7;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Cleared on every press so a double-click counts only when its press lands on a day
            // cell.
            doubleClickEnabled = false;

            if (e.Y < headerHeight)
            {
                Focus();
                return;
            }

            // Uses the sizes from the last drawing; clicks right of the seventh column or below
            // the last row fail the check below and leave the selection unchanged.
            int row = (e.Y - headerHeight) / cellHeight;
            int col = e.X / cellWidth;

            if (row < numRows && col < 7)
            {
                if (activeRow != row || activeCol != col)
                {
                    activeRow = row;
                    activeCol = col;
                    redraw = true;
                    Invalidate();
                    this.FireActiveItemChanged();
                }

                Focus();
                doubleClickEnabled = true;
            }
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            // Passes DoubleClick on to handlers only when the last press selected a cell.
            if (doubleClickEnabled)
            {
                base.OnDoubleClick(e);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Arrow keys move within the shown grid only; at an edge they do nothing and never
            // change the month.
            switch (e.KeyCode)
            {
                case Keys.Left:
                    if (activeCol > 0)
                    {
                        activeCol--;
                        redraw = true;
                        Invalidate();
                        this.FireActiveItemChanged();
                    }
                    break;
                case Keys.Right:
                    if (activeCol < 6)
                    {
                        activeCol++;
                        redraw = true;
                        Invalidate();
                        this.FireActiveItemChanged();
                    }
                    break;
                case Keys.Up:
                    if (activeRow > 0)
                    {
                        activeRow--;
                        redraw = true;
                        Invalidate();
                        this.FireActiveItemChanged();
                    }
                    break;
                case Keys.Down:
                    if (activeRow < numRows - 1)
                    {
                        activeRow++;
                        redraw = true;
                        Invalidate();
                        this.FireActiveItemChanged();
                    }
                    break;
            }

            base.OnKeyDown(e);
        }

        private void FireActiveItemChanged()
        {
            if (ActiveItemChangedEvent != null)
            {
                // Handlers receive null as the event arguments.
                ActiveItemChangedEvent(this, null);
            }
        }

        private void FireActiveYearMonthChanged()
        {
            if (ActiveYearMonthChangedEvent != null)
            {
                ActiveYearMonthChangedEvent(this, null);
            }
        }

        public static DateTime TrimTime(DateTime dt)
        {
            // Drops the time of day so dates compare, and work as dictionary keys, by day alone.
            return new DateTime(dt.Year, dt.Month, dt.Day);
        }

        public static string DayOfWeekString(DayOfWeek dow)
        {
            // DayOfWeek values run from 0 for Sunday to 6, matching the order of dowString.
            return dowString[(int)dow];
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (bmp != null)
                {
                    bmp.Dispose();
                    bmp = null;
                }
                if (wheelImage != null)
                {
                    wheelImage.Dispose();
                    wheelImage = null;
                }
                if (memoImage != null)
                {
                    memoImage.Dispose();
                    memoImage = null;
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}

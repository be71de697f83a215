/*
 * Shows a borderless, topmost, layered window with a two-row display: play state and time, a
 * scrolling title, a slider, a star rating, a dot range or two text lines. Each frame is drawn
 * into an off-screen 32-bit ARGB bitmap, which is handed to ScreenController.DrawToLayeredWindow.
 * Each public entry point (DrawControl, DrawRating, DrawRange, DrawTextDisplay) first stores its
 * inputs in private fields, then calls Draw with two row callbacks that read those fields back, so
 * the fields must be set before Draw runs. Draw paints the rounded background, DrawForeGround
 * splits the interior into an upper and a lower row sized from the form font, and each callback
 * fills its row. The font is chosen once in the constructor from the form size, while the bitmap
 * is recreated on every resize.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using WellaZo.Device;

namespace DalteLix.Display
{
    /// <summary>
    /// Callers fix the size in the constructor; a later resize reallocates the bitmap but keeps the
    /// font chosen for the first size.
    /// </summary>
    public class OnScreenDisplay : Form
    {
        private System.ComponentModel.IContainer components;

        protected override CreateParams CreateParams
        {
            get
            {
                // WS_EX_LAYERED allows per-pixel alpha content. Together with WS_EX_TRANSPARENT,
                // mouse input passes through to windows underneath, and WS_EX_TOPMOST keeps the
                // window above ordinary ones.
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x00000020; // WS_EX_TRANSPARENT
                cp.ExStyle |= 0x00080000; // WS_EX_LAYERED
                cp.ExStyle |= 0x00000008; // WS_EX_TOPMOST
                return cp;
            }
        }

        public string DefaultFontFamily = "Arial";
        /// <summary>
        /// Fraction of the interior height given to each text line. SetFont derives the font size
        /// from it, so 0.4 leaves 0.2 of the height for the three gaps DrawForeGround puts around
        /// the two rows.
        /// </summary>
        public float LineHeightFactor = 0.4f;
        /// <summary>
        /// Corner radius as a fraction of half the shorter form side. The same factor insets the
        /// interior rectangle by that radius on every side, so content stays clear of the rounded
        /// corners.
        /// </summary>
        public float FormRadiusFactor = 0.3f;
        /// <summary>
        /// Scales each corner's Bezier control points relative to the radius: 0 pulls them into the
        /// corner, and 1 puts them on the curve's end points so the corner becomes a straight
        /// diagonal.
        /// </summary>
        public float FormRoundnessFactor = 0.3f;

        /// <summary>
        /// Pen width of the outline; the pen is centred on the outline path, so about half of it
        /// lies outside the form's region.
        /// </summary>
        public int FormBorderThickness = 10;

        public int DefaultConstantAlpha = 255;
        public byte DefaultBackGroundAlpha = 230;
        /// <summary>
        /// Whole-window alpha passed to ScreenController.DrawToLayeredWindow with every frame.
        /// </summary>
        public int FormConstantAlpha = 250;
        /// <summary>
        /// Alpha of the rounded background fill; the outline uses this value times
        /// UnSelectedAlphaFactor.
        /// </summary>
        public byte BackGroundAlpha = 230;
        public Color BackGroundColor = Color.Gray;
        /// <summary>
        /// Multiplies an alpha for dimmed parts: the outline, the slider track, unlit stars and
        /// dots. With a foreground alpha of 220 this gives 66.
        /// </summary>
        public float UnSelectedAlphaFactor = 0.3f;

        public byte DefaultForeGroundAlpha = 220;
        public byte ForeGroundAlpha = 220;
        public Color ForeGroundColor = Color.White;

        /// <summary>
        /// Number of cells DrawRange lays out; the last cell holds the larger end circle.
        /// </summary>
        public int RangeMaximum = 20;
        /// <summary>
        /// Dot radius as a fraction of half a cell width.
        /// </summary>
        private float RangeRadiusFactor = 0.7f;

        public int RatingMaximum = 5;
        /// <summary>
        /// Gap between stars as a fraction of one star's size.
        /// </summary>
        public float RatingGapFactor = 0.2f;

        /// <summary>
        /// Passed to the slider drawing as its cell count; only the knob radius depends on it,
        /// through the cell width.
        /// </summary>
        public int SliderMaximum = 20;
        public float SliderRadiusFactor = 0.7f;
        /// <summary>
        /// Track thickness as a fraction of the knob radius.
        /// </summary>
        public float SliderThicknessFactor = 0.7f;

        /// <summary>
        /// Icon size as a fraction of the row height.
        /// </summary>
        public float PlayStateIconScaleFactor = 0.7f;
        /// <summary>
        /// Width of the icon box, in icon sizes.
        /// </summary>
        public float PlayStateIconFactor = 1.0f;
        /// <summary>
        /// Inset of the time text in icon sizes, applied on both sides so the text stays centred in
        /// the row.
        /// </summary>
        public float PlayStateDisplacementFactor = 1.2f;

        public bool ScrollEnable = true;
        /// <summary>
        /// Milliseconds, counted from the StringData start time, that a too-wide string rests
        /// before it starts to scroll.
        /// </summary>
        public int ScrollStart = 5000;
        /// <summary>
        /// Pixels per millisecond; a negative value moves the text left, here 35 pixels a second.
        /// </summary>
        public float ScrollSpeed = -0.035F;

        /// <summary>
        /// State last given to DrawControl. It selects the icon in DrawPlayState: 0 stop, 1
        /// playing, 2 pause, 3 rewind, 4 forward, per the labels there.
        /// </summary>
        private int PlayState = 1;

        /// <summary>
        /// Text for the upper row, set by DrawRating, DrawRange and DrawTextDisplay before they
        /// call Draw; LowerString is set only by DrawTextDisplay.
        /// </summary>
        private string UpperString = "";
        private string LowerString = "";

        /// <summary>
        /// GDI+ 바이트 이미지 스크린 디스플레이
        /// </summary>
        /// <param name="w">화면에 나타낼 폭</param>
        /// <param name="h">화면에 나타낼 높이</param>
        public OnScreenDisplay(int w, int h)
        {
            // InitializeComponent sets a 292x266 client size, so the requested size has to be
            // applied after it.
            InitializeComponent();

            this.ClientSize = new Size(w, h);
            this.SetStyle(ControlStyles.Opaque, false);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, false);
            this.SetStyle(ControlStyles.Selectable, false);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.FixedHeight, true);
            this.SetStyle(ControlStyles.FixedWidth, true);

            // The font depends on the form size, so it is chosen after ClientSize is set; with no
            // border, Width and Height equal that client size.
            SetFont(this.Width, this.Height, DefaultFontFamily, FormRadiusFactor, LineHeightFactor, FontStyle.Bold);

            // The bitmap takes the screen DPI so that Graphics.FromImage in Draw reports the same
            // DpiY that SetFont used to turn pixels into points. Otherwise text would come out at
            // a different pixel size than the rows were planned for.
            using (Graphics g = this.CreateGraphics())
            {
                OnScreenBitmap = new Bitmap(this.Width, this.Height, PixelFormat.Format32bppArgb);
                OnScreenBitmap.SetResolution(g.DpiX, g.DpiY);
            }
        }

        private void OnScreenDisplay_Load(object sender, EventArgs e)
        {
            // Limits the window to the same rounded shape the background fills, so the black
            // corners left in the bitmap fall outside the window's region. A null path from
            // invalid factors leaves the window rectangular.
            GraphicsPath gp = CreateRoundedRectangle(FormRadiusFactor, FormRoundnessFactor, this.Width, this.Height);
            if (gp != null)
            {
                this.Region = new Region(gp);
            }
        }
        private void OnScreenDisplay_Resize(object sender, EventArgs e)
        {
            using (Graphics g = this.CreateGraphics())
            {
                // The bitmap is reallocated so it always matches the form size passed along with
                // it in Draw; the previous one is released.
                if (OnScreenBitmap != null) OnScreenBitmap.Dispose();
                OnScreenBitmap = new Bitmap(this.Width, this.Height, PixelFormat.Format32bppArgb);
                // Keeps the screen DPI for the same reason as in the constructor.
                OnScreenBitmap.SetResolution(g.DpiX, g.DpiY);
            }
        }
        /// <summary>
        /// Nothing is painted here; frames reach the screen only through Draw.
        /// </summary>
        private void OnScreenDisplay_Paint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// Off-screen frame, kept at the form's current size. Draw renders into it and passes it by
        /// reference to ScreenController, and Dispose releases it.
        /// </summary>
        private Bitmap OnScreenBitmap;

        /// <summary>
        /// Replaces pixels, alpha included, rather than blending them. The form is cleared to
        /// opaque black, the rounded shape is set to BackGroundColor at BackGroundAlpha (230), then
        /// outlined in white at BackGroundAlpha times UnSelectedAlphaFactor (69). Returns false
        /// only when g is null.
        /// </summary>
        private bool DrawBackGround(Graphics g, SolidBrush brush)
        {
            if (g == null)
            {
                return false;
            }

            g.SetClip(new RectangleF(0, 0, this.Width, this.Height));
            using GraphicsPath back_path = CreateRoundedRectangle(FormRadiusFactor, FormRoundnessFactor, this.Width, this.Height);
            // SourceCopy has to come before the fill; with SourceOver, the translucent background
            // would blend with the black from Clear instead of keeping its own alpha.
            g.CompositingMode = CompositingMode.SourceCopy;
            g.Clear(Color.Black);
            brush.Color = Color.FromArgb(BackGroundAlpha, BackGroundColor);
            g.FillPath(brush, back_path);

            // The clamp keeps Color.FromArgb within 0..255 if the factors are changed.
            int border_alpha = (int)(BackGroundAlpha * UnSelectedAlphaFactor);
            if (border_alpha < 0)
            {
                border_alpha = 0;
            }
            else if (border_alpha > 0xFF)
            {
                border_alpha = 0xFF;
            }
            using (Pen pen = new Pen(Color.FromArgb(border_alpha, Color.White), FormBorderThickness))
            {
                g.DrawPath(pen, back_path);
            }

            // Back to SourceOver so foreground shapes blend over the background instead of
            // overwriting its alpha.
            g.CompositingMode = CompositingMode.SourceOver;
            g.ResetClip();

            return true;
        }
        /// <summary>
        /// Each row callback receives its row rectangle and the shared brush. It may change the
        /// brush colour freely and returns false to mark the frame as failed.
        /// </summary>
        public delegate bool DrawHandlerDlg(Graphics g, RectangleF rect, SolidBrush brush);
        /// <summary>
        /// Renders one frame from two line-drawing callbacks. Returns false when no bitmap exists
        /// or any step of the frame fails.
        /// </summary>
        public bool Draw(DrawHandlerDlg draw_upper, DrawHandlerDlg draw_lower)
        {
            if (OnScreenBitmap != null)
            {
                using (Graphics g = Graphics.FromImage(OnScreenBitmap))
                {
                    using (SolidBrush brush = new SolidBrush(Color.FromArgb(BackGroundAlpha, BackGroundColor)))
                    {
                        // Font sizes are computed in pixels from DpiY, so the page unit must stay
                        // Pixel.
                        g.PageUnit = GraphicsUnit.Pixel;
                        g.SmoothingMode = SmoothingMode.AntiAlias;
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Default;
                        g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                        g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.Default;
                        g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                        g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Default;

                        // Because &= on bool does not short-circuit, every step runs and the
                        // window is still updated after an earlier step fails. The result is true
                        // only if all three succeed.
                        bool bOperated = true;
                        bOperated &= DrawBackGround(g, brush);
                        bOperated &= DrawForeGround(g, brush, draw_upper, draw_lower);
                        bOperated &= ScreenController.DrawToLayeredWindow(this.Handle, this.Location.X, this.Location.Y, this.Width, this.Height, 0, 0, ref OnScreenBitmap, FormConstantAlpha);

                        return (bOperated);
                    }
                }
            }

            return (false);
        }
        /// <summary>
        /// Splits the interior into two rows one font line high, with three equal gaps above,
        /// between and below them. Example: a 300x200 form gives a 240x140 interior at 30,30 and a
        /// 56-pixel line, so each gap is (140 - 112) / 3 ≈ 9.3. The upper row then starts at y ≈
        /// 39.3 and the lower at y ≈ 104.7. Both callbacks always run.
        /// </summary>
        public bool DrawForeGround(Graphics g, SolidBrush brush, DrawHandlerDlg draw_upper, DrawHandlerDlg draw_lower)
        {
            RectangleF rect = CreateInteriorRectangle(FormRadiusFactor, this.Width, this.Height);
            float h = GetFontHeight(this.Font, g.DpiY);
            float space = (rect.Height - 2 * h) / 3;
            RectangleF upper = new RectangleF(rect.X, rect.Y + space, rect.Width, h);
            RectangleF lower = new RectangleF(rect.X, rect.Y + 2 * space + h, rect.Width, h);


            bool bOperated = true;
            bOperated &= draw_upper(g, upper, brush);
            bOperated &= draw_lower(g, lower, brush);

            return (bOperated);
        }

        /// <summary>
        /// Stores the state and times for the callbacks, then draws the play-state row over either
        /// the title (states 0, 1 and 2) or a position slider (states 3 and 4). Any other state
        /// draws nothing and reports success.
        /// </summary>
        public bool DrawControl(int play_state, string text, int time_position, int time_duration)
        {
            PlayState = play_state;
            TimePosition = time_position;
            TimeDuration = time_duration;

            StringData sd = new StringData(text);
            // The stored StringData is replaced only when EqualData reports a difference. Repeated
            // calls with equal text therefore keep the same object and the scroll timing held on
            // it, so the scroll continues instead of restarting.
            if (!StringData.EqualData(sd, ScrollStringData))
            {
                ScrollStringData = sd;
            }

            switch (play_state)
            {
                case 1:
                    return (Draw(DrawPlayState, DrawScrollString));
                case 2:
                    return (Draw(DrawPlayState, DrawScrollString));
                case 0:
                    return (Draw(DrawPlayState, DrawScrollString));
                case 3:
                    return (Draw(DrawPlayState, DrawSlider));
                case 4:
                    return (Draw(DrawPlayState, DrawSlider));
            }

            return (true);
        }

        /// <summary>
        /// These row callbacks bind the current fields and tunables to the full drawing methods so
        /// that they match DrawHandlerDlg.
        /// </summary>
        public bool DrawScrollString(Graphics g, RectangleF rect, SolidBrush brush)
        {
            return (DrawScrollString(g, rect, brush, ForeGroundAlpha, ForeGroundColor, ScrollStringData));
        }
        public bool DrawPlayState(Graphics g, RectangleF rect, SolidBrush brush)
        {
            return (DrawPlayState(g, rect, brush, ForeGroundAlpha, ForeGroundColor, PlayStateIconFactor, PlayStateIconScaleFactor, PlayStateDisplacementFactor, TimePosition, TimeDuration, PlayState));
        }
        public bool DrawSlider(Graphics g, RectangleF rect, SolidBrush brush)
        {
            // SliderMaximum goes in as the cell count, TimeDuration as the total and TimePosition
            // as the value.
            return (DrawSlider(g, rect, brush, ForeGroundAlpha, ForeGroundColor, UnSelectedAlphaFactor, SliderRadiusFactor, SliderThicknessFactor, SliderMaximum, TimeDuration, TimePosition));
        }

        /// <summary>
        /// Shows RATING in the upper row and the stars in the lower row; value is capped at
        /// RatingMaximum only when the stars are drawn.
        /// </summary>
        public bool DrawRating(int value)
        {
            UpperString = "RATING";
            RatingValue = value;
            return (Draw(DrawUpperString, DrawRating));
        }

        public bool DrawRating(Graphics g, RectangleF rect, SolidBrush brush)
        {
            return (DrawRating(g, rect, brush, ForeGroundAlpha, ForeGroundColor, UnSelectedAlphaFactor, RatingGapFactor, RatingMaximum, RatingValue));
        }

        /// <summary>
        /// Shows label above a row of RangeMaximum cells for value out of total. Zero lights none,
        /// and only value equal to total lights all of them, including the end circle.
        /// </summary>
        public bool DrawRange(string label, int value, int total)
        {
            UpperString = label;

            if (value == 0)
            {
                RangeValue = 0;
            }
            else if (value == total)
            {
                RangeValue = RangeMaximum;
            }
            else
            {
                // Maps value onto 1..RangeMaximum-1 by rounding up, so any nonzero value shows at
                // least one dot and only the exact total shows all of them. Example: total 100 and
                // maximum 20; 1 maps to 1, 96 would map to 20 but is held at 19. Scaling the value
                // before dividing also serves a total below RangeMaximum.
                int range_value = (value * RangeMaximum + total - 1) / total;
                if (range_value == RangeMaximum)
                {
                    range_value = RangeMaximum - 1;
                }

                RangeValue = range_value;
            }

            return (Draw(DrawUpperString, DrawRange));
        }

        public bool DrawRange(Graphics g, RectangleF rect, SolidBrush brush)
        {
            return (DrawRange(g, rect, brush, ForeGroundAlpha, ForeGroundColor, UnSelectedAlphaFactor, RangeRadiusFactor, RangeMaximum, RangeValue));
        }

        /// <summary>
        /// Shows two centred text lines, mode above and setting below.
        /// </summary>
        public bool DrawTextDisplay(string mode, string setting)
        {
            UpperString = mode;
            LowerString = setting;
            return (Draw(DrawUpperString, DrawLowerString));
        }
        /// <summary>
        /// Upper-row text sits on the row's bottom edge (Far) and lower-row text on its top edge
        /// (Near), so the two lines face each other across the middle gap. Text that is too wide is
        /// cut at a word with an ellipsis.
        /// </summary>
        private bool DrawUpperString(Graphics g, RectangleF rect, SolidBrush brush)
        {
            using StringFormat sf = new StringFormat(StringFormatFlags.NoWrap);
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Far;
            sf.Trimming = StringTrimming.EllipsisWord;

            return (DrawString(g, rect, brush, ForeGroundAlpha, ForeGroundColor, sf, UpperString));
        }
        public bool DrawLowerString(Graphics g, RectangleF rect, SolidBrush brush)
        {
            using StringFormat sf = new StringFormat(StringFormatFlags.NoWrap);
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Near;
            sf.Trimming = StringTrimming.EllipsisWord;

            return (DrawString(g, rect, brush, ForeGroundAlpha, ForeGroundColor, sf, LowerString));
        }
        /// <summary>
        /// Same layout as the upper row, for any given text.
        /// </summary>
        public bool DrawString(Graphics g, RectangleF rect, SolidBrush brush, string text)
        {
            using StringFormat sf = new StringFormat(StringFormatFlags.NoWrap);
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Far;
            sf.Trimming = StringTrimming.EllipsisWord;

            return (DrawString(g, rect, brush, ForeGroundAlpha, ForeGroundColor, sf, text));
        }

        /// <summary>
        /// If the text fits, or ScrollEnable is off, it is drawn centred with an ellipsis.
        /// Otherwise it is drawn left-aligned as a path clipped to the row, shifted left over time,
        /// with a second copy following after a gap of a fifth of the row width. Returns false only
        /// for a null StringData; null or empty text draws nothing and succeeds.
        /// </summary>
        public bool DrawScrollString(Graphics g, RectangleF rect, SolidBrush brush, int alpha, Color color, StringData sd)
        {
            if (sd == null)
            {
                return false;
            }

            if (sd.Text == null)
            {
                return true;
            }
            if (sd.Text.Length == 0)
            {
                return true;
            }

            SizeF size = g.MeasureString(sd.Text, this.Font); // 그리고자 하는 문자열의 그리기 크기
            float s_width = size.Width;
            if (s_width > rect.Width && ScrollEnable)
            {
                DateTime now = DateTime.Now;
                TimeSpan total_span = now - sd.DateTimeStart;
                double ms = total_span.TotalMilliseconds;

                float displacemet = 0;
                // k is the gap between the end of one copy and the start of the next.
                float k = rect.Width / 5.0f;
                // Until ScrollStart milliseconds have passed since DateTimeStart, the offset stays
                // 0 and the text rests at the left.
                if (ms > ScrollStart)
                {
                    // While DateTimeLast equals DateTimeStart, the offset comes from the total
                    // time past ScrollStart; after a frame stores now, the time since that frame
                    // is added to the stored offset. Shifting by -k around the remainder keeps the
                    // offset between about -(s_width + 1) and k. Example: row 200, text 300, k 40,
                    // 1000 ms past ScrollStart: -35 - 40 = -75, -75 % 341 = -75, and +40 gives
                    // -35.
                    if (sd.DateTimeStart == sd.DateTimeLast)
                    {
                        displacemet = (float)((ms - ScrollStart) * ScrollSpeed - k) % (s_width + k + 1);
                        displacemet += k;

                        sd.DateTimeLast = now;
                        sd.LastDisplacement = displacemet;
                    }
                    else
                    {
                        TimeSpan last_span = now - sd.DateTimeLast;
                        double last_ms = last_span.TotalMilliseconds;
                        displacemet = (float)(last_ms * ScrollSpeed + sd.LastDisplacement - k) % (s_width + k + 1);
                        displacemet += k;

                        sd.DateTimeLast = now;
                        sd.LastDisplacement = displacemet;
                    }
                }

                using StringFormat sf = new StringFormat(StringFormatFlags.NoWrap);
                sf.Alignment = StringAlignment.Near;
                sf.LineAlignment = StringAlignment.Far;
                sf.Trimming = StringTrimming.None;

                using GraphicsPath gp = new GraphicsPath();
                gp.StartFigure();
                // The em size is the font's point size turned into pixels with DpiY. Near
                // alignment starts the path at the row's left edge, and the matrix then moves it
                // by the offset.
                gp.AddString(sd.Text, Font.FontFamily, (int)Font.Style, g.DpiY * this.Font.SizeInPoints / 72.0f, rect, sf);
                gp.CloseFigure();

                using Matrix m = new Matrix();
                m.Translate(displacemet, 0);
                gp.Transform(m);

                g.SetClip(rect);
                {
                    brush.Color = Color.FromArgb(alpha, color);
                    g.FillPath(brush, gp);
                }
                Matrix mm = null;
                // A second copy goes s_width + k further right once the first copy's end plus the
                // gap lies inside the row. The path is moved in place, so this must follow the
                // first fill.
                if (displacemet + s_width + k < rect.Width)
                {
                    mm = new Matrix();
                    mm.Translate(s_width + k, 0);
                    gp.Transform(mm);
                    mm.Dispose();
                    g.SetClip(rect);
                    {
                        brush.Color = Color.FromArgb(alpha, color);
                        g.FillPath(brush, gp);
                    }
                }
                // Resetting the clip keeps later drawing in the same frame from being confined to
                // this row.
                g.ResetClip();
            }
            else
            {
                using StringFormat sf = new StringFormat(StringFormatFlags.NoWrap);
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Far;
                sf.Trimming = StringTrimming.EllipsisWord;

                DrawString(g, rect, brush, alpha, color, sf, sd.Text);
            }
            return (true);
        }

        private int TimePosition;
        private int TimeDuration;
        private StringData ScrollStringData; 

        /// <summary>
        /// Draws the position and duration text centred between insets of icon_displacement *
        /// icon_scale_factor row heights, and an icon icon_scale_factor row heights tall, centred
        /// vertically at the left edge. Example: a 56-pixel row gives a 39.2-pixel icon and
        /// 47.04-pixel insets. Other states draw only the text; it returns true in every case.
        /// </summary>
        private bool DrawPlayState(Graphics g, RectangleF rect, SolidBrush brush, int alpha, Color color, float icon_factor, float icon_scale_factor, float icon_displacement, int time_position, int time_duration, int state)
        {
            float h = rect.Height;
            RectangleF icon_rect = new RectangleF(rect.X, rect.Y, h * icon_factor * icon_scale_factor, rect.Height);
            RectangleF string_rect = new RectangleF(rect.X + h * icon_displacement * icon_scale_factor, rect.Y, rect.Width - 2 * h * icon_displacement * icon_scale_factor, rect.Height);

            using StringFormat sf = new StringFormat(StringFormatFlags.NoWrap);
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Far;
            sf.Trimming = StringTrimming.Character;

            DrawString(g, string_rect, brush, alpha, color, sf, TimeToString(time_position, time_duration));

            brush.Color = Color.FromArgb(alpha, color);
            float size = h * icon_scale_factor;

            switch (state)
            {
                // A triangle 17/20 of its height wide, with its flat side on the icon's left edge.
                case 1: // playing
                    GraphicsPath gp = new GraphicsPath();

                    float px = icon_rect.X;
                    float py = icon_rect.Y + (icon_rect.Height - size) / 2;

                    gp.StartFigure();
                    {
                        PointF[] plist = 
                        {
                            new PointF(px, py),
                            new PointF(px, py + size),
                            new PointF(px + 17 * size / 20, py + size / 2),
                            new PointF(px, py)
                        };

                        gp.AddPolygon(plist);
                    }
                    gp.CloseFigure();
                    gp.Flatten();
                    g.FillPath(brush, gp);
                    break;
                // Two bars each a quarter of the size wide, with a quarter-size gap between them.
                case 2: // pause
                    GraphicsPath gp1 = new GraphicsPath();

                    float px1 = icon_rect.X;
                    float py1 = icon_rect.Y + (icon_rect.Height - size) / 2;

                    gp1.StartFigure();
                    {
                        gp1.AddRectangle(new RectangleF(px1, py1, size / 4, size));
                        gp1.AddRectangle(new RectangleF(px1 + size / 2, py1, size / 4, size));
                    }
                    gp1.CloseFigure();
                    gp1.Flatten();
                    g.FillPath(brush, gp1);
                    break;
                // A square of the icon size.
                case 0: // stop
                    GraphicsPath gp2 = new GraphicsPath();

                    float px2 = icon_rect.X;
                    float py2 = icon_rect.Y + (icon_rect.Height - size) / 2;

                    gp2.StartFigure();
                    {
                        gp2.AddRectangle(new RectangleF(px2, py2, size, size));
                    }
                    gp2.CloseFigure();
                    gp2.Flatten();
                    g.FillPath(brush, gp2);

                    break;
                // Two triangles, each 17/40 of the size wide, the second starting half a size to
                // the right.
                case 3: // rewind
                    GraphicsPath gp3 = new GraphicsPath();

                    float px3 = icon_rect.X;
                    float py3 = icon_rect.Y + (icon_rect.Height - size) / 2;

                    gp3.StartFigure();
                    {
                        PointF[] plist = 
                            {
                                new PointF(px3, py3),
                                new PointF(px3, py3 + size),
                                new PointF(px3 + 17 * size / 40, py3 + size / 2),
                                new PointF(px3, py3)
                            };

                        gp3.AddPolygon(plist);
                    }
                    gp3.CloseFigure();
                    gp3.StartFigure();
                    {
                        PointF[] plist1 = 
                            {
                                new PointF(px3 + size / 2, py3),
                                new PointF(px3 + size / 2, py3 + size),
                                new PointF(px3 + 17 * size / 40 + size / 2, py3 + size / 2),
                                new PointF(px3 + size / 2, py3)
                            };

                        gp3.AddPolygon(plist1);
                    }
                    gp3.CloseFigure();

                    gp3.Flatten();
                    g.FillPath(brush, gp3);
                    break;
                // The same two triangles mirrored, each within its half-size slot.
                case 4: // forward
                    GraphicsPath gp4 = new GraphicsPath();

                    float px4 = icon_rect.X;
                    float py4 = icon_rect.Y + (icon_rect.Height - size) / 2;

                    gp4.StartFigure();
                    {
                        PointF[] plist = 
                            {
                                  new PointF(px4 + 17 * size / 40, py4),
                                  new PointF(px4 + 17 * size / 40, py4 + size),
                                  new PointF(px4, py4 + size / 2),
                                  new PointF(px4 + 17 * size / 40, py4)
                            };

                        gp4.AddPolygon(plist);
                    }
                    gp4.CloseFigure();
                    gp4.StartFigure();
                    {
                        PointF[] plist1 = 
                            {
                                   new PointF(px4 + 17 * size / 40 + size / 2, py4),
                                   new PointF(px4 + 17 * size / 40 + size / 2, py4 + size),
                                   new PointF(px4 + size / 2, py4 + size / 2),
                                   new PointF(px4 + 17 * size / 40 + size / 2, py4)
                            };

                        gp4.AddPolygon(plist1);
                    }

                    gp4.CloseFigure();
                    gp4.Flatten();
                    g.FillPath(brush, gp4);
                    break;
            }

            return (true);
        }
        /// <summary>
        /// Draws a dim track starting one knob radius inside each end, then the elapsed part of it
        /// bright, then a knob. The knob radius is half of rect.Width / count times radiusfactor: a
        /// 240-wide row with 20 cells gives 12 / 2 * 0.7 = 4.2. Returns false without drawing when
        /// total is 0.
        /// </summary>
        private bool DrawSlider(Graphics g, RectangleF rect, SolidBrush brush, int alpha, Color color, float unsel_alphafactor, float radiusfactor, float sliderfactor, int count, int total, int value)
        {
            if (total == 0)
            {
                return (false);
            }

            float interval = rect.Width / count;
            float radius = (interval / 2) * radiusfactor;

            float thickness = sliderfactor * radius;

            int alpha_unselect = (int)(alpha * unsel_alphafactor);
            if (alpha_unselect < 0)
            {
                alpha_unselect = 0;
            }
            else if (alpha_unselect > 0xFF)
            {
                alpha_unselect = 0xFF;
            }

            brush.Color = Color.FromArgb(alpha_unselect, color);

            g.FillRectangle(brush, new RectangleF(rect.X + radius, rect.Y + (rect.Height - thickness) / 2, rect.Width - 2 * radius, thickness));

            brush.Color = Color.FromArgb(alpha, color);

            // element is value / total of the track length: a 231.6 track with 30 of 120 gives
            // 57.9. The knob box starts at rect.X + element, so its centre falls on the end of the
            // bright part.
            float element = (rect.Width - 2 * radius) * value / total;
            g.FillRectangle(brush, new RectangleF(rect.X + radius, rect.Y + (rect.Height - thickness) / 2, element, thickness));
            g.FillEllipse(brush, new RectangleF(rect.X + element, rect.Y + (rect.Height - 2 * radius) / 2, 2 * radius, 2 * radius));

            g.FillEllipse(brush, new RectangleF(rect.X + element, rect.Y + (rect.Height - 2 * radius) / 2, 2 * radius, 2 * radius));
            return (true);
        }
        /// <summary>
        /// Fits count stars and count - 1 gaps of gap_factor star sizes across the row, capped by
        /// the row height, and centres them both ways. Example: width 240, five stars, gap 0.2
        /// gives 240 / 5.8 ≈ 41.4, so a 56-high row gets 41.4-pixel stars, 8.3-pixel gaps and no
        /// side margin. The first min(value, count) stars are bright; those from index value up to
        /// count are dim.
        /// </summary>
        private bool DrawRating(Graphics g, RectangleF rect, SolidBrush brush, int alpha, Color color, float unsel_alphafactor, float gap_factor, int count, int value)
        {
            float w = rect.Width / (count + (count - 1) * gap_factor);
            float h = rect.Height;
            if (h > w)
            {
                h = w;
            }

            float interval = (rect.Width - h * (count + (count - 1) * gap_factor)) / 2;
            float gap = h * gap_factor;

            float top_interval = (rect.Height - h) / 2;

            brush.Color = Color.FromArgb(alpha, color);

            for (int i = 0, end = value > count ? count : value; i < end; i++)
            {
                GraphicsPath gp = CreateStar(rect.X + interval + i * (gap + h), rect.Y + top_interval, h, h);
                g.FillPath(brush, gp);
            }

            int alpha_unselect = (int)(alpha * unsel_alphafactor);
            if (alpha_unselect < 0)
            {
                alpha_unselect = 0;
            }
            else if (alpha_unselect > 0xFF)
            {
                alpha_unselect = 0xFF;
            }
            brush.Color = Color.FromArgb(alpha_unselect, color);
            for (int i = value; i < count; i++)
            {
                GraphicsPath gp = CreateStar(rect.X + interval + i * (gap + h), rect.Y + top_interval, h, h);
                g.FillPath(brush, gp);
            }
            return (true);
        }
        /// <summary>
        /// The cell width is the row width over count, capped at the row height, and the cells are
        /// centred. The first count - 1 cells hold small dots, bright below value and dim from
        /// value on; the last cell holds a full-cell circle. Example: count 20 with value 19 lights
        /// dots 0 to 18 and leaves the circle dim.
        /// </summary>
        private bool DrawRange(Graphics g, RectangleF rect, SolidBrush brush, int alpha, Color color, float unsel_alphafactor, float radiusfactor, int count, int value)
        {
            float interval = rect.Width / count;
            if (interval > rect.Height)
            {
                interval = rect.Height;
            }

            float radius = (interval / 2) * radiusfactor;
            brush.Color = Color.FromArgb(alpha, color);

            int end = (value < count) ? value : count - 1;
            float start = rect.X + (rect.Width - interval * count) / 2;
            for (int i = 0; i < end; i++)
            {
                g.FillEllipse(brush, new RectangleF(start + i * interval, rect.Y + rect.Height / 2 - radius, 2 * radius, 2 * radius));
            }

            int alpha_unselect = (int)(alpha * unsel_alphafactor);
            if (alpha_unselect < 0)
            {
                alpha_unselect = 0;
            }
            else if (alpha_unselect > 0xFF)
            {
                alpha_unselect = 0xFF;
            }
            brush.Color = Color.FromArgb(alpha_unselect, color);
            for (int i = value; i < count - 1; i++)
            {
                g.FillEllipse(brush, new RectangleF(start + i * interval, rect.Y + rect.Height / 2 - radius, 2 * radius, 2 * radius));
            }

            // The brush still holds the dim colour from the loop above unless value equals count.
            if (value == count)
            {
                brush.Color = Color.FromArgb(alpha, color);
            }
            g.FillEllipse(brush, new RectangleF(start + (count - 1) * interval, rect.Y + (rect.Height - interval) / 2, interval, interval));

            return (true);
        }

        private int RatingValue;
        private int RangeValue;

        /// <summary>
        /// Adds the text as a path, sized by converting the font's points to pixels with the
        /// target's DpiY, and fills it with the brush. Returns true in every case.
        /// </summary>
        private bool DrawString(Graphics g, RectangleF rect, SolidBrush brush, int alpha, Color color, StringFormat sf, string text)
        {
            brush.Color = Color.FromArgb(alpha, color);

            using GraphicsPath gp = new GraphicsPath();

            gp.StartFigure();
            {
                gp.AddString(text, Font.FontFamily, (int)Font.Style, g.DpiY * this.Font.SizeInPoints / 72.0f, rect, sf);
            }
            gp.CloseFigure();

            {
                g.FillPath(brush, gp);
            }
            return (true);
        }
        /// <summary>
        /// Solves lineheight = size * (2 * spacing - em) / em for the pixel em size, a formula
        /// GetFontHeight later inverts, then converts pixels to points with the screen DpiY. It
        /// reads the form's own size. Example: a 300x200 form has a 140-high interior and a
        /// 56-pixel line, so the em size is 56 / (2 * spacing / em - 1).
        /// </summary>
        private void SetFont(int width, int height, string family, float radius_factor, float line_factor, FontStyle style)
        {
            RectangleF rect = CreateInteriorRectangle(radius_factor, this.Width, this.Height);

            float lineheight = rect.Height * line_factor;

            FontFamily fontfamily = new FontFamily(family);
            float LongLineSpacing = fontfamily.GetLineSpacing(style);
            float LongEmHeight = fontfamily.GetEmHeight(style);
            float size = lineheight * LongEmHeight / (2 * LongLineSpacing - LongEmHeight);
            using (Graphics g = this.CreateGraphics())
            {
                this.Font = new Font(family, 72 * size / g.DpiY, style, GraphicsUnit.Point);
            }
        }
        /// <summary>
        /// Insets all sides by the corner radius, truncated to whole pixels: half the shorter side,
        /// integer-halved, times radiusfactor. Example: 300x200 with 0.3 gives x = (int)(100 * 0.3)
        /// = 30 and the rectangle 30,30,240,140. Negative sizes or a factor outside 0..1 give
        /// RectangleF.Empty.
        /// </summary>
        public static RectangleF CreateInteriorRectangle(float radiusfactor, int width, int height)
        {
            if (width < 0)
            {
                return RectangleF.Empty;
            }

            if (height < 0)
            {
                return RectangleF.Empty;
            }

            if (radiusfactor < 0 || radiusfactor > 1)
            {
                return RectangleF.Empty;
            }

            int x = 0;
            int d = 0;
            if (height < width)
            {
                d = height;
            }
            else
            {
                d = width;
            }

            x = (int)(d / 2 * radiusfactor);

            return new RectangleF(x, x, width - 2 * x, height - 2 * x);
        }
        /// <summary>
        /// Builds a closed outline of straight edges with a cubic Bezier at each corner. r is half
        /// the shorter side times radiusfactor, and g = r * roundnessfactor places the control
        /// points: 300x200 with 0.3 and 0.3 gives r 30 and g 9. Returns null for negative sizes or
        /// factors outside 0..1; otherwise the caller owns the new path.
        /// </summary>
        public static GraphicsPath CreateRoundedRectangle(float radiusfactor, float roundnessfactor, int width, int height)
        {
            if (width < 0)
            {
                return null;
            }

            if (height < 0)
            {
                return null;
            }

            if (radiusfactor < 0 || radiusfactor > 1)
            {
                return null;
            }

            if (roundnessfactor < 0 || roundnessfactor > 1)
            {
                return null;
            }

            float x = 0;
            float d = height;
            if (height < width)
            {
                d = height;
            }
            else
            {
                d = width;
            }
            x = d / 2 * radiusfactor;

            float r = x;
            float g = x * roundnessfactor;

            // Get Rectangle Information

            int w = width;
            int h = height;

            GraphicsPath p = new GraphicsPath();
            p.StartFigure();
            // Sequence of [first control point, second control point, end point]
            p.AddBezier(new PointF(0, r), new PointF(0, g), new PointF(g, 0), new PointF(r, 0));
            // Inner Top Line of Rectangle
            p.AddLine(new PointF(r, 0), new PointF(w - r, 0));
            // Top Right Curve of Rectangle
            p.AddBezier(new PointF(w - r, 0), new PointF(w - g, 0), new PointF(w, g), new PointF(w, r));

            // Inner Right Line of Rectangle
            p.AddLine(new PointF(w, r), new PointF(w, h - r));
            // Bottom Right Curve of Rectangle
            p.AddBezier(new PointF(w, h - r), new PointF(w, h - g), new PointF(w - g, h), new PointF(w - r, h));

            // Inner Bottom Line of Rectangle
            p.AddLine(new PointF(w - r, h), new PointF(r, h));
            // Bottom Left Curve of Rectangle
            p.AddBezier(new PointF(r, h), new PointF(g, h), new PointF(0, h - g), new PointF(0, h - r));
            // Inner Left Line of Rectangle
            p.AddLine(new PointF(0, h - r), new PointF(0, r));

            p.CloseFigure();

            return p;
        }

        /// <summary>
        /// Same computation as the float overload, for a double factor.
        /// </summary>
        public static RectangleF CreateInteriorRectangle(double radiusfactor, int width, int height)
        {
            if (width < 0)
            {
                return RectangleF.Empty;
            }

            if (height < 0)
            {
                return RectangleF.Empty;
            }

            if (radiusfactor < 0 || radiusfactor > 1)
            {
                return RectangleF.Empty;
            }

            int x = 0;
            int d = 0;
            if (height < width)
            {
                d = height;
            }
            else
            {
                d = width;
            }

            x = (int)(d / 2 * radiusfactor);

            return new RectangleF(x, x, width - 2 * x, height - 2 * x);
        }

        /// <summary>
        /// Builds a five-pointed star centred in the box, alternating outer points at radius h with
        /// inner points at w = h * cos72° / cos36°, going clockwise from the top. h is the smaller
        /// of width / 2 * sin72° and height / (1 + sin72°); a 41.4 box gives h ≈ 19.7 and w ≈ 7.5.
        /// Returns null for negative sizes.
        /// </summary>
        public static GraphicsPath CreateStar(float x, float y, float width, float height)
        {
            if (width < 0)
            {
                return null;
            }
            if (height < 0)
            {
                return null;
            }
            GraphicsPath p = new GraphicsPath();

            p.StartFigure();

            float sin = (float)Math.Sin((Math.PI) / 5);
            float sin2 = (float)Math.Sin(2 * (Math.PI) / 5);

            float cos2 = (float)Math.Cos(2 * (Math.PI) / 5);
            float cos = (float)Math.Cos((Math.PI) / 5);

            float r = width / 2 * sin2;
            float rr = height / (1 + sin2);

            float h = r;
            if (rr < r)
            {
                h = rr;
            }

            float w = h * cos2 / cos;

            float ox = x + width / 2;
            float oy = y + height / 2;

            PointF[] plist = 
                {
                    new PointF(ox, oy - h),

                    new PointF(ox + w * sin, oy - w * cos),
                    new PointF(ox + h * sin2, oy - h * cos2),

                    new PointF(ox + w * sin2, oy + w * cos2),
                    new PointF(ox + h * sin, oy + h * cos),

                    new PointF(ox, oy + w),

                    new PointF(ox - h * sin, oy + h * cos),
                    new PointF(ox - w * sin2, oy + w * cos2),

                    new PointF(ox - h * sin2, oy - h * cos2),
                    new PointF(ox - w * sin, oy - w * cos),

                    new PointF(ox, oy - h)
                };

            p.AddPolygon(plist);

            p.CloseFigure();

            return p;
        }

        /// <summary>
        /// Formats seconds as hh:mm:ss without wrapping hours, since ToString("00") only sets a
        /// minimum of two digits; 3725 gives 01:02:05.
        /// </summary>
        private static string TimeToString(int period_seconds)
        {
            int ss = period_seconds % 60;
            int mm = (period_seconds / 60) % 60;
            int hh = period_seconds / 3600;

            return hh.ToString("00") + ":" + mm.ToString("00") + ":" + ss.ToString("00");
        }
        /// <summary>
        /// Joins position and duration, so 65 and 200 give 00:01:05 / 00:03:20.
        /// </summary>
        private static string TimeToString(int time_position, int time_duration)
        {
            return (TimeToString(time_position) + " / " + TimeToString(time_duration));
        }

        /// <summary>
        /// Returns the row height SetFont aimed for, using the inverse of its formula: the pixel em
        /// size times (2 * line spacing - em height) / em height. A null font gives 0.
        /// </summary>
        private static float GetFontHeight(Font fn, float dpi)
        {
            if (fn == null)
            {
                return 0;
            }

            float unit = fn.SizeInPoints * dpi / 72.0f;
            float line = fn.FontFamily.GetLineSpacing(fn.Style);
            float hight = fn.FontFamily.GetEmHeight(fn.Style);

            return unit * (2 * line - hight) / hight;
        }
        /// <summary>
        /// Also releases the off-screen bitmap, which the form owns.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && (OnScreenBitmap != null))
            {
                OnScreenBitmap.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // OnScreenDisplay
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.ControlBox = false;
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OnScreenDisplay";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.OnScreenDisplay_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnScreenDisplay_Paint);
            this.Resize += new System.EventHandler(this.OnScreenDisplay_Resize);
            this.ResumeLayout(false);

        }

        #endregion
    }
}

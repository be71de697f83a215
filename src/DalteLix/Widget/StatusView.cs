/*
 * A WinForms control that paints two text blocks over its BackColor: a Message in the upper area
 * and a Status line in a strip along the bottom edge. The strip can also show
 * StatusBackgroundImage, stretched to fit. Every property setter invalidates the control.
 * StatusView_Paint, hooked to the Paint event in InitializeComponent, recomputes the whole layout
 * on each paint. The strip height comes from GetFontHeight for StatusFont at the device's vertical
 * DPI, and Columns sets a horizontal inset of one cell width on both sides of each text block.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace DalteLix.Widget
{
    public class StatusView : UserControl
    {
        private Image MyStatusBackgroundImage = null;
        #region ' Windows Form Designer generated code '
        public StatusView()
        {
            //This call is required by the Windows Form Designer.
            InitializeComponent();
            //Add any initialization after the InitializeComponent() call
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        }
        //UserControl overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if ((components != null))
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;
        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        private void InitializeComponent()
        {
            SuspendLayout();
            //
            //StatusView
            //
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            Name = "StatusView";
            Paint += new PaintEventHandler(StatusView_Paint);
            ResumeLayout(false);
        }
        #endregion
        private string MyMessage = "Message";
        [Description("Message To Display"), DefaultValue("Message"), Category("Message")]
        public string Message
        {
            get { return MyMessage; }
            set { MyMessage = value; Invalidate(); }
        }
        private Color MyMessageColor = Color.White;
        [Category("Message"), Description("Message Color"), DefaultValue(typeof(Color), "White")]
        public Color MessageColor
        {
            get { return MyMessageColor; }
            set { MyMessageColor = value; Invalidate(); }
        }
        /// <summary>
        /// At paint time this alpha replaces the alpha of MessageColor through Color.FromArgb: 220
        /// gives slightly see-through text and 0 hides it. StatusAlpha works the same way for
        /// StatusColor.
        /// </summary>
        private Byte MyMessageAlpha = 220;
        [Description("Message Alpha"), DefaultValue(220), Category("Message")]
        public Byte MessageAlpha
        {
            get { return MyMessageAlpha; }
            set { MyMessageAlpha = value; Invalidate(); }
        }
        private Font MyMessageFont = new System.Drawing.Font("Microsoft Sans Serif", 8.5f, GraphicsUnit.Point);
        [Description("Network Info Font"), Category("Message"), DefaultValue(typeof(Font), "Microsoft Sans Serif, 8.25pt")]
        public Font MessageFont
        {
            get { return MyMessageFont; }
            set { MyMessageFont = value; Invalidate(); }
        }
        private string MyStatus = "Status";
        [Description("Status To Display"), DefaultValue("Status"), Category("Status")]
        public string Status
        {
            get { return MyStatus; }
            set { MyStatus = value; Invalidate(); }
        }
        private Color MyStatusColor = Color.White;
        [DefaultValue(typeof(Color), "White"), Category("Status"), Description("Status Color")]
        public Color StatusColor
        {
            get { return MyStatusColor; }
            set { MyStatusColor = value; Invalidate(); }
        }
        private Byte MyStatusAlpha = 220;
        [Description("Status Alpha"), DefaultValue(220), Category("Status")]
        public Byte StatusAlpha
        {
            get { return MyStatusAlpha; }
            set { MyStatusAlpha = value; Invalidate(); }
        }
        private Font MyStatusFont = new System.Drawing.Font("Microsoft Sans Serif", 8.5f, GraphicsUnit.Point);
        [Description("Network Info Font"), DefaultValue(typeof(Font), "Microsoft Sans Serif, 8.25pt"), Category("Status")]
        public Font StatusFont
        {
            get { return MyStatusFont; }
            set { MyStatusFont = value; Invalidate(); }
        }
        [Category("Status"), Description("Status Background Image")]
        public Image StatusBackgroundImage
        {
            get { return MyStatusBackgroundImage; }
            set { MyStatusBackgroundImage = value; Invalidate(); }
        }
        /// <summary>
        /// Returns a height in pixels. Points are scaled by dpi/72, then by (2 × line spacing − em
        /// height) / em height of the font's family. For example, 8.5 pt at 96 dpi is 11.33 px, and
        /// a line spacing of 1.2 em gives a factor of 1.4, about 15.9 px. A null font returns 0, so
        /// the status strip has no height and the message area covers the whole control.
        /// </summary>
        private static float GetFontHeight(Font fn, float dpi)
        {
            if (fn == null)
            {
                return 0f;
            }
            //Convert from points to pixels
            float asInches = (fn.SizeInPoints * dpi) / 72f;
            // Convert to character height
            return asInches * (2 * fn.FontFamily.GetLineSpacing(fn.Style) - fn.FontFamily.GetEmHeight(fn.Style)) / fn.FontFamily.GetEmHeight(fn.Style);
        }
        #region Generic
        /// <summary>
        /// The width is divided into this many cells, and one cell width becomes the left and right
        /// inset for both texts.
        /// </summary>
        private byte MyColumns = 100;
        [Description("Number of columns"), DefaultValue(100), Category("Format")]
        public byte Columns
        {
            get { return MyColumns; }
            set { MyColumns = value; Invalidate(); }
        }
        private byte MyRows = 100;
        [Category("Format"), Description("Number of rows"), DefaultValue(100)]
        public byte Rows
        {
            get { return MyRows; }
            set { MyRows = value; Invalidate(); }
        }
        #endregion
        /// <summary>
        /// Paints in a fixed order: whole background, strip image, status text, then message text.
        /// The brush and StringFormat are reused and reset between steps.
        /// </summary>
        private void StatusView_Paint(object sender, PaintEventArgs e)
        {
            Graphics G = e.Graphics;
            G.InterpolationMode = InterpolationMode.HighQualityBicubic;
            G.SmoothingMode = SmoothingMode.AntiAlias;
            G.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            using (SolidBrush B = new SolidBrush(this.BackColor))
            {
                //Fond Total 
                G.FillRectangle(B, new Rectangle(0, 0, Width, Height));
                // Both divisions are integer divisions done before conversion to float, e.g. 250 /
                // 100 = 2, so the inset is a whole number of pixels. Columns or Rows set to 0
                // makes the paint throw DivideByZeroException.
                float MyCellSizeW = this.Width / MyColumns;
                float MyCellSizeH = this.Height / MyRows;
                float MyStatusHeight = GetFontHeight(MyStatusFont, G.DpiY);
                // The strip sits flush with the bottom edge and spans the full width until the
                // inset is applied below.
                RectangleF R = new System.Drawing.RectangleF(0, Height - MyStatusHeight, this.Width, MyStatusHeight);
                //Image ?
                if (MyStatusBackgroundImage != null)
                {
                    // The whole image is stretched to the strip's width and height, whatever its
                    // aspect ratio.
                    G.DrawImage(MyStatusBackgroundImage, R, new RectangleF(0, 0, MyStatusBackgroundImage.Width, MyStatusBackgroundImage.Height), GraphicsUnit.Pixel);
                }
                //Texte Status
                R.X = MyCellSizeW;
                // Narrows the strip by one cell on each side: a width of 250 with Columns at 100
                // leaves 246 px starting at x = 2.
                R.Width = R.Width - 2 * MyCellSizeW;
                using StringFormat F = new StringFormat(StringFormatFlags.MeasureTrailingSpaces);
                B.Color = Color.FromArgb(MyStatusAlpha, MyStatusColor);
                // Status text is right-aligned and centered vertically within the strip.
                F.Alignment = StringAlignment.Far;
                F.LineAlignment = StringAlignment.Center;
                G.DrawString(MyStatus, MyStatusFont, B, R, F);
                //Texte Message
                RectangleF R2 = new System.Drawing.RectangleF(MyCellSizeW, 0, this.Width - 2 * MyCellSizeW, this.Height - MyStatusHeight);
                // The message fills the area above the strip with the same inset and starts at the
                // top left. Because the format has no NoWrap flag, it wraps inside that rectangle.
                B.Color = Color.FromArgb(MyMessageAlpha, MyMessageColor);
                F.Alignment = StringAlignment.Near;
                F.LineAlignment = StringAlignment.Near;
                G.DrawString(MyMessage, MessageFont, B, R2, F);
            }
        }
    }
}

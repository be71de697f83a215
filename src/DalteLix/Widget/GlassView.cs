/*
 * A WinForms control that paints a surface reacting to hover and press over whatever lies behind
 * it. It draws a fill color chosen by the mouse handlers, a centered background image and a
 * centered one-line label. The mouse overrides update MyMouseEntered and MyBackColor, then call
 * LocalInvalidate. OnPaint reads MyBackColor to choose between copying the screen under the
 * control and filling a solid rectangle. When BackGroundControl is set, the view becomes its child
 * and repaint requests go to that control and its children.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace DalteLix.Widget
{
    public class GlassView : UserControl
    {

        #region ' Windows Form Designer generated code '
        private bool MyLinkable = false;
        private Control MyBackGroundControl = null;
        private string MyLink = "";
        [Category("Button"), DefaultValue(""), Description("Link")]
        public string Link
        {
            get { return MyLink; }
            set { MyLink = value; LocalInvalidate(); }
        }
        [DefaultValue(false), Category("Button"), Description("Uri")]
        public bool Linkable
        {
            get { return MyLinkable; }
            set { MyLinkable = value; LocalInvalidate(); }
        }
        private string MyLabel = "";
        [Description("Text on button"), Category("Button"), DefaultValue("")]
        public string Label
        {
            get { return MyLabel; }
            set { MyLabel = value; LocalInvalidate(); }
        }
        private Color MyMouseDownBackColor = Color.Gray;
        [Category("Button"), Description("Mouse Down Background Color"), DefaultValue(typeof(Color), "Gray")]
        public Color MouseDownBackColor
        {
            get { return MyMouseDownBackColor; }
            set { MyMouseDownBackColor = value; LocalInvalidate(); }
        }
        private Color MyMouseOverBackColor = Color.White;
        [DefaultValue(typeof(Color), "White"), Category("Button"), Description("Mouse Down Background Color")]
        public Color MouseOverBackColor
        {
            get { return MyMouseOverBackColor; }
            set { MyMouseOverBackColor = value; LocalInvalidate(); }
        }



        [Description("Background Control"), Category("Button")]
        public Control BackGroundControl
        {
            get { return MyBackGroundControl; }
            set
            {
                // Parent is assigned first so the view becomes a child of the background control,
                // and LocalInvalidate then repaints that control together with this view. Setting
                // null also clears Parent, and repaints fall back to this view alone.
                this.Parent = value;
                MyBackGroundControl = value;
                LocalInvalidate();
            }
        }
        #region Windows Behavior
        /// <summary>
        /// Hover paints MouseOverBackColor. Leaving restores the BackColor property, not whatever
        /// color was shown before entering.
        /// </summary>
        protected override void OnMouseEnter(System.EventArgs e)
        {
            MyMouseEntered = true;
            MyBackColor = MyMouseOverBackColor;
            LocalInvalidate();
            base.OnMouseEnter(e);
        }
        protected override void OnMouseLeave(System.EventArgs e)
        {
            MyMouseEntered = false;
            MyBackColor = this.BackColor;
            LocalInvalidate();
            base.OnMouseLeave(e);
        }
        /// <summary>
        /// MouseDownBackColor is shown only while the pointer is marked as inside; otherwise the
        /// plain BackColor is painted.
        /// </summary>
        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            if (MyMouseEntered)
            {
                MyBackColor = MyMouseDownBackColor;
            }
            else
            {
                MyBackColor = this.BackColor;
            }
            LocalInvalidate();
            base.OnMouseDown(e);
        }
        /// <summary>
        /// If the pointer is still inside on release, the hover color returns, so a click goes
        /// over, then down, then over again.
        /// </summary>
        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            if (MyMouseEntered)
            {
                MyBackColor = MyMouseOverBackColor;
            }
            else
            {
                MyBackColor = this.BackColor;
            }
            LocalInvalidate();
            base.OnMouseUp(e);
        }
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // 0x20 is the Win32 WS_EX_TRANSPARENT extended style; CreateParams is read when
                // the window handle is created.
                cp.ExStyle |= 0x20; //Transparence au clic indispensable sur Vista !!!
                return cp;
            }
        }
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            // Called on every paint so the view stays on top of its siblings, including inside
            // BackGroundControl.
            this.BringToFront();
            Graphics G = e.Graphics;
            G.ResetClip();
            G.InterpolationMode = InterpolationMode.High;
            G.SmoothingMode = SmoothingMode.AntiAlias;
            G.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            G.CompositingMode = CompositingMode.SourceOver;
            //Couleur de Base
            Color MyColor = MyBackColor;
            using (SolidBrush B = new SolidBrush(MyColor))
            {
                // Only the Color.Transparent value matches, because Color equality also compares
                // the known-color identity; a FromArgb color with zero alpha takes the fill
                // branch. The transparent branch copies the pixels currently on screen at the
                // control's position as its backdrop.
                if (MyColor == Color.Transparent)
                {
                    G.CopyFromScreen(PointToScreen(new Point(0, 0)), new Point(0, 0), this.Size);
                }
                else
                {
                    G.FillRectangle(B, new Rectangle(0, 0, Width, Height));
                }
                //Image de fond ?
                if (this.BackgroundImage != null)
                {
                    // Integer division happens before conversion: a 101 px wide control with a 50
                    // px image gives (101-50)/2 = 25. An image larger than the control gets a
                    // negative offset and is cropped on both sides.
                    float MyTranslateX = (this.Width - BackgroundImage.Width) / 2;
                    float MyTranslateY = (this.Height - BackgroundImage.Height) / 2;
                    G.DrawImage(BackgroundImage,
                        new RectangleF(MyTranslateX, MyTranslateY, BackgroundImage.Width, BackgroundImage.Height),
                            new RectangleF(0, 0, BackgroundImage.Width, BackgroundImage.Height)
                        , GraphicsUnit.Pixel);
                }
                //Texte ?
                if ((MyLabel != null) && MyLabel.Length > 0)
                {
                    // The same brush is reused for the text, so from here on it no longer holds
                    // the fill color.
                    B.Color = this.ForeColor;
                    RectangleF R = new RectangleF(0, 0, this.Width, this.Height);
                    using StringFormat F = new StringFormat(StringFormatFlags.NoWrap);
                    // Together with NoWrap, centering on both axes keeps the label on one line in
                    // the middle of the control; text wider than the control is clipped.
                    F.Alignment = StringAlignment.Center;
                    F.LineAlignment = StringAlignment.Center;
                    G.DrawString(MyLabel, this.Font, B, R, F);
                }
            }
            base.OnPaint(e);
        }
        #endregion
        #region OnLoad/OnPaint
        private bool MyMouseEntered = false;
        private Color MyBackColor = Color.Transparent;
        /// <summary>
        /// Every property setter and mouse handler repaints through here.
        /// </summary>
        public void LocalInvalidate()
        {
            if (MyBackGroundControl != null)
            {
                MyBackGroundControl.Invalidate(true);
            }
            else
            {
                this.Invalidate();
            }
        }
        /// <summary>
        /// Runs on Load, after InitializeComponent and any BackColor set by the hosting form. The
        /// resting color then comes from BackColor and not from the field's initial Transparent.
        /// </summary>
        private void GlassView_Load(object sender, EventArgs e)
        {
            MyBackColor = this.BackColor;
        }
        #endregion

        public GlassView()
        {

            //This call is required by the Windows Form Designer.
            InitializeComponent();

            //Add any initialization after the InitializeComponent() call
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            // These styles make OnPaint draw the whole control into an off-screen buffer and allow
            // BackColor to be Color.Transparent.
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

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
            //GlassView
            //
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            BackColor = Color.Transparent;
            DoubleBuffered = true;
            Name = "GlassView";
            Load += new EventHandler(GlassView_Load);
            ResumeLayout(false);
        }
        #endregion
    }

}

/*
 * Shows a borderless, topmost, click-through layered window centered on the mouse cursor.
 * StartTrack, StopTrack and ToggleTrack move onto the UI thread and call Track, which places the
 * window, enables the timer and renders once. Each timer tick then moves the window to follow the
 * cursor. Rendering fills an off-screen ARGB bitmap, sized to the window in the constructor and on
 * resize, and hands it to ScreenController.DrawToLayeredWindow. Whenever the cursor position can't
 * be read, the window hides and the timer stops.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Windows.Forms.Design;

namespace DalteLix.Mouse
{

	/// <summary>
	/// 鼠标跟踪窗体类
	/// </summary>
	public class MouseTracker : System.Windows.Forms.Form
	{
		/// <summary>
		/// Ticks every 75 ms while tracking; each tick only recenters the window and doesn't
		/// redraw.
		/// </summary>
		private System.Windows.Forms.Timer MyMouseTrackerTimer;
		private System.ComponentModel.IContainer components;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MouseTracker));
			this.MyMouseTrackerTimer = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// MyMouseTrackerTimer
			// 
			this.MyMouseTrackerTimer.Interval = 75;
			this.MyMouseTrackerTimer.Tick += new System.EventHandler(this.MyMouseTrackerTimer_Tick);
			// 
			// MouseTracker
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.ClientSize = new System.Drawing.Size(200, 200);
			this.ControlBox = false;
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MouseTracker";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.TopMost = true;
			this.Load += new System.EventHandler(this.MouseTracker_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.MouseTracker_Paint);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MouseTracker_FormClosing);
			this.Resize += new System.EventHandler(this.MouseTracker_Resize);
			this.ResumeLayout(false);
		}

        public delegate bool DrawHandlerDlg(Graphics g, RectangleF rect, SolidBrush brush);

        public int DefaultConstantAlpha = 255;
        public byte DefaultBackGroundAlpha = 180;

        /// <summary>
        /// Passed as the last argument to DrawToLayeredWindow in Draw.
        /// </summary>
        public int FormConstantAlpha = 255;
        public Color BackGroundColor = Color.White;
        public byte DefaultForeGroundAlpha = 220;
        /// <summary>
        /// Has no initializer, so it is 0 until set; it is the alpha of the background fill in
        /// Draw.
        /// </summary>
        public byte BackGroundAlpha;

        public byte ForeGroundAlpha = 220;
        public Color ForeGroundColor = Color.White;
        private Bitmap MouseTrackerBitmap;

		public MouseTracker()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();

			// Content reaches the screen through Draw and the layered window, so the Paint handler
			// does nothing.
			this.SetStyle(ControlStyles.Opaque, false);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.DoubleBuffer , true);
			this.SetStyle(ControlStyles.UserPaint , true);
			this.SetStyle(ControlStyles.ResizeRedraw, false);
			this.SetStyle(ControlStyles.Selectable, false);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer , true);

			// The Graphics is used only to read the display DPI for the bitmap; the first bitmap
			// is 200x200 from ClientSize, as there is no border.
			using(Graphics g=CreateGraphics())
			{
				MouseTrackerBitmap = new Bitmap(Width, Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
				MouseTrackerBitmap.SetResolution(g.DpiX, g.DpiY);
			}
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp=base.CreateParams;
				// Click-through for mouse input, and layered so DrawToLayeredWindow can supply the
				// window's content.
				cp.ExStyle=cp.ExStyle|0x20;//WS_EX_TRANSPARENT
				cp.ExStyle=cp.ExStyle|0x80000;//WS_EX_LAYERED
				cp.ExStyle=cp.ExStyle|0x8;//WS_EX_TOPMOST
				return cp;
			}
		}
		
		

		private void MouseTracker_Load(object sender, System.EventArgs e)
		{
		}

		private void MouseTracker_Resize(object sender, System.EventArgs e)
		{
			using(Graphics g=CreateGraphics())
			{
				// The bitmap is rebuilt on each resize so it always matches the size passed to
				// DrawToLayeredWindow; the previous one is released.
				if(MouseTrackerBitmap!=null) MouseTrackerBitmap.Dispose();
				MouseTrackerBitmap = new Bitmap(Width, Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
				MouseTrackerBitmap.SetResolution(g.DpiX, g.DpiY);
			}
		}

		/// <summary>
		/// The close isn't cancelled; tracking just stops and the window hides first.
		/// </summary>
		private void MouseTracker_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			MyMouseTrackerTimer.Stop();
			Visible=false;
		}

		private void MouseTracker_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		}



		/// <summary>
		/// If start is true but the cursor read fails, control falls to the end and tracking stays
		/// off. Example: cursor at (500,300) with a 200x200 window gives Location (400,200).
		/// </summary>
		private void Track(bool start)
		{
			Visible=start;
			MyMouseTrackerTimer.Enabled=start;
			if(start)
			{
				Point mousepos=new Point();
				if(WellaZo.Device.ScreenController.GetCursorPosition(ref mousepos))
				{
					mousepos.X-=Width/2;
					mousepos.Y -=Height/2;
					this.Location = mousepos;
					MyMouseTrackerTimer.Enabled=true;
					Visible=true;
					Draw();
					return;
				}
			}
			MyMouseTrackerTimer.Enabled=false;
			Visible=false;
		}

		/// <summary>
		/// Visible serves as the tracking state: hidden starts tracking, shown stops it.
		/// </summary>
		public void ToggleTrack()
		{
			// Invoke blocks until the same method has run on the UI thread.
			if(this.InvokeRequired)
			{
				this.Invoke(new System.Threading.ThreadStart(this.ToggleTrack));
				return;
			}

			Track(!this.Visible);
		}

		public void StopTrack()
		{
			if(this.InvokeRequired)
			{
				this.Invoke(new System.Threading.ThreadStart(this.StopTrack));
				return;
			}
			Track(false);
		}

		public void StartTrack()
		{
			if(this.InvokeRequired)
			{
				this.Invoke(new System.Threading.ThreadStart(this.StartTrack));
				return;
			}
			Track(true);
		}

		public void UpdateTrack()
		{
			if(this.InvokeRequired)
			{
				this.Invoke(new System.Threading.ThreadStart(this.UpdateTrack));
				return;
			}
			// Can't start tracking while hidden; a failed cursor read stops tracking as the tick
			// does.
			if(!this.Visible)
				return;
			Point mousepos=new Point();
			if(WellaZo.Device.ScreenController.GetCursorPosition(ref mousepos))
			{
				mousepos.X-=this.Width/2;
				mousepos.Y -=this.Height/2;
				this.Location = mousepos;
			}
			else
			{
				Visible=false;
				MyMouseTrackerTimer.Stop();
			}
		}

		/// <summary>
		/// Returns false for a null Graphics. Clears the whole area to black with SourceCopy, sets
		/// the brush colour without filling, then restores SourceOver.
		/// </summary>
		private bool DrawBackGround(Graphics g,SolidBrush brush)
		{
			if(g==null)
				return false;
			g.Clip=new Region(new RectangleF(0,0,Width,Height));
			g.CompositingMode=CompositingMode.SourceCopy;
			g.Clear(Color.Black);
			brush.Color=Color.FromArgb(BackGroundAlpha, BackGroundColor);
			g.CompositingMode=CompositingMode.SourceOver;
			g.ResetClip();
			return true;
		}
		
		/// <summary>
		/// 以透明模式显示当前窗体
		/// 建议在定时器中定时调用该方法
		/// </summary>
		public bool Draw()
		{
			if(MouseTrackerBitmap!=null)
			{
				using(Graphics g = Graphics.FromImage(MouseTrackerBitmap))
				{
					using(SolidBrush mybrush=new SolidBrush(Color.FromArgb(BackGroundAlpha, BackGroundColor)))
					{
						g.PageUnit=GraphicsUnit.Pixel;
						g.SmoothingMode=SmoothingMode.AntiAlias;
						g.InterpolationMode=InterpolationMode.Default;
						g.TextRenderingHint=System.Drawing.Text.TextRenderingHint.AntiAlias;
						g.CompositingQuality=CompositingQuality.Default;
						// With SourceCopy, the fill replaces pixels, alpha included, so every
						// pixel ends with alpha BackGroundAlpha; with 0 the window is fully
						// transparent where no image is drawn.
						g.CompositingMode=CompositingMode.SourceCopy;
						g.PixelOffsetMode=PixelOffsetMode.Default;

						bool bRet=true;
						g.Clear(Color.Black);
						g.FillRectangle(mybrush, new Rectangle(0,0,Width,Height));
						if(this.BackgroundImage!=null)
						{
							// The subtraction and division are integer before conversion to float:
							// width 200 and image width 151 give 24, not 24.5.
							float BackGroundImageX=(this.Width-this.BackgroundImage.Width)/2;
							float BackGroundImageY=(this.Height-this.BackgroundImage.Height)/2;
							g.DrawImage(BackgroundImage,new RectangleF(BackGroundImageX,BackGroundImageY,BackgroundImage.Width,BackgroundImage.Height),new RectangleF(0,0,BackgroundImage.Width,BackgroundImage.Height),GraphicsUnit.Pixel);
						}
						// The bitmap is drawn at the current Location; the result of this call is
						// Draw's result.
						bRet&=WellaZo.Device.ScreenController.DrawToLayeredWindow(Handle,Location.X,Location.Y,Width,Height,0,0,ref MouseTrackerBitmap,FormConstantAlpha);
						return bRet;
						
					}
				}
				
			}
			return false;
		}

		public bool DrawSonar(Graphics g,SolidBrush brush)
		{
			return true;
		}
		
		/// <summary>
		/// Only moves the window and never calls Draw.
		/// </summary>
		private void MyMouseTrackerTimer_Tick(object sender, System.EventArgs e)
		{
			Point mousepos=new Point();
			if(WellaZo.Device.ScreenController.GetCursorPosition(ref mousepos))
			{
				mousepos.X-=this.Width/2;
				mousepos.Y -=this.Height/2;
				this.Location = mousepos;
			}
			else
			{
				Visible=false;
				MyMouseTrackerTimer.Stop();
			}
		}
	}
}

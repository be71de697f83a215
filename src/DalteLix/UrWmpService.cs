using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using DalteLix.Action;
using DalteLix.Activation;
using DalteLix.Config;
using DalteLix.Display;
using DalteLix.Media;
using DalteLix.Nexus;
using DalteLix.Plugin;
using DalteLix.Widget;

using WellaZo.Device;

namespace DalteLix
{
	/// <summary>
	/// The main window: the dashboard of the phone link, the tray icon and its menu, and the
	/// settings file. Closing the window hides it to the tray; Exit ends the program.
	/// </summary>
	public class UrWmpService : Form
	{
		public const int VERSION = 1;
		private const int QUICKKEYCOUNT = 6;
		private const string DATAFOLDER = "DalteLix";
		private const string CONFIGFILE = "Config.xml";
		private const string LICENCEFILE = "Licence.xml";
		private const string MEDIATYPESFILE = "MediaTypes.xml";
		private const string ACTIONSFILE = "Actions.xml";

		private StartupOption MyStartupOption;
		private string MyDataPath;
		private ConfigManager MyConfigManager;
		private bool MyPresentationMode = false;
		private bool MyExit = false;
		private AxRalsaLia.AxCMediaView MyMediaView;
		private MediaManager MyMediaManager;
		private MediaController MyMediaController;
		private ActionManager MyActionManager;
		private ListView MyActionListView;
		private FlowLayoutPanel MyActionPanel;
		private Button[] MyActionButtons;

		private DashBoard MyDashBoard;
		private PluginManager MyPluginManager;
		private NexusCommander MyNexusCommander;
		private NotifyIcon MyNotifyIcon;
		private ContextMenuStrip MyContextMenu;
		private ToolStripMenuItem MyOSDMenuItem;
		private ToolStripMenuItem[] MyOSDModeItems;
		private ToolStripMenuItem MyConnectionsDisableItem;
		private ToolStripMenuItem MyOSDStandaloneItem;
		private ToolStripMenuItem MyScreenSaverDisableItem;
		private ToolStripMenuItem MyStandByDisableItem;
		private ToolStripMenuItem MyShowItem;
		private ToolStripMenuItem MyExitItem;
		private ToolStripMenuItem MyActivateItem;
		private Button MyActivateButton;
		private ActivationWizard MyActivationWizard;

		/// <summary>
		/// False until the activation wizard has registered a key and written the licence file.
		/// </summary>
		public bool FullVersionMode { get; set; }

		public UrWmpService(StartupOption option)
		{
			MyStartupOption = option;
			MyDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), DATAFOLDER);
			InitializeComponent();
			LoadConfiguration();
			// The handle exists from the start, even when the window starts hidden: the parts
			// that marshal onto this window's thread need it.
			CreateHandle();
			LoadMediaTypes();
#if STANDIN
			MyMediaView = new RalsaLia.AxCMediaViewStandIn();
#else
			MyMediaView = new AxRalsaLia.AxCMediaView();
#endif
			MyMediaController = new MediaController(this, MyMediaView, MyMediaManager);
			LoadActions();
			StartLink();
			ApplyConfiguration();
		}

		/// <summary>
		/// Starts the phone link: the plugins, and the listening socket.
		/// </summary>
		private void StartLink()
		{
			MyPluginManager = new PluginManager();
			AddPlugins();
			MyNexusCommander = new NexusCommander(this, MyPluginManager);
			MyNexusCommander.Start();
		}

		/// <summary>
		/// The plugins that answer the phone's packets, one line each.
		/// </summary>
		private void AddPlugins()
		{
			MyPluginManager.AddPlugin(new AdminPlugin(this));
			MyPluginManager.AddPlugin(new MousePlugin(this));
			MyPluginManager.AddPlugin(new PlayerPlugin(this));
			MyPluginManager.AddPlugin(new ListPlugin(this));
		}

		/// <summary>
		/// Reads the actions file beside the settings file into the list; the manager writes it
		/// after every change.
		/// </summary>
		private void LoadActions()
		{
			string path = GetDataFile(ACTIONSFILE);
			MyActionManager = new ActionManager(this, MyMediaController, path, MyActionListView, VERSION);
			if (!MyActionManager.ReadConfiguration(path))
			{
				MyActionManager.UpdateListView();
			}
		}

		public ActionManager GetActionManager()
		{
			return MyActionManager;
		}

		/// <summary>
		/// The buttons under the action list: Create, Edit, Remove, Move Up, Move Down.
		/// </summary>
		private void ActionButton_Click(object sender, EventArgs e)
		{
			switch (Array.IndexOf(MyActionButtons, sender))
			{
				case 0: MyActionManager.ShowCreate(); break;
				case 1: MyActionManager.ShowEdit(); break;
				case 2: MyActionManager.Remove(); break;
				case 3: MyActionManager.MoveUp(); break;
				case 4: MyActionManager.MoveDown(); break;
			}
		}

		public DashBoard GetDashBoard()
		{
			return MyDashBoard;
		}

		public MediaController GetMediaController()
		{
			return MyMediaController;
		}

		/// <summary>
		/// The OSD may show while a phone is connected, or at any time with OSDStandalone set.
		/// </summary>
		public bool OsdEnable()
		{
			return MyDashBoard.Connected || MyConfigManager.GetState().OSDStandalone;
		}

		/// <summary>
		/// A copy of the settings in force.
		/// </summary>
		public ConfigState GetConfigState()
		{
			return MyConfigManager.GetState();
		}

		/// <summary>
		/// The path of a file in the program's data folder, beside the settings file.
		/// </summary>
		public string GetDataFile(string name)
		{
			return Path.Combine(MyDataPath, name);
		}

		/// <summary>
		/// Reads the settings file; where there is none, or it cannot be read, the defaults are
		/// kept and written to it.
		/// </summary>
		private void LoadConfiguration()
		{
			string path = GetDataFile(CONFIGFILE);
			MyConfigManager = new ConfigManager(this, VERSION, QUICKKEYCOUNT);
			if (!File.Exists(path) || !MyConfigManager.ReadConfiguration(path))
			{
				MyConfigManager = new ConfigManager(this, VERSION, QUICKKEYCOUNT);
				SaveConfiguration();
			}
			ConfigState cs = MyConfigManager.GetState();
			cs.Version = VERSION;
			MyConfigManager.SetState(cs);
		}

		/// <summary>
		/// Reads the media types file beside the settings file; where there is none, or it cannot
		/// be read, the default types are kept and written to it.
		/// </summary>
		private void LoadMediaTypes()
		{
			string path = GetDataFile(MEDIATYPESFILE);
			MyMediaManager = new MediaManager(VERSION);
			if (!File.Exists(path) || !MyMediaManager.ReadConfiguration(path))
			{
				MyMediaManager = new MediaManager(VERSION);
				Directory.CreateDirectory(MyDataPath);
				MyMediaManager.WriteConfiguration(path);
			}
		}

		public bool SaveConfiguration()
		{
			Directory.CreateDirectory(MyDataPath);
			return MyConfigManager.WriteConfiguration(GetDataFile(CONFIGFILE));
		}

		/// <summary>
		/// Applies the settings in force to the parts of the program that hold them.
		/// </summary>
		private void ApplyConfiguration()
		{
			ConfigState cs = MyConfigManager.GetState();

			for (int i = 0; i < MyOSDModeItems.Length; i++)
			{
				MyOSDModeItems[i].Checked = (cs.OnScreenDisplay == i);
			}
			MyConnectionsDisableItem.Checked = cs.ConnectionsDisable;
			MyOSDStandaloneItem.Checked = cs.OSDStandalone;
			MyScreenSaverDisableItem.Checked = cs.ScreenSaverDisable;
			MyStandByDisableItem.Checked = cs.StandByDisable;

			OnScreenManager osm = MyMediaController.GetOnScreenManager();
			osm.SetOSDMode(cs.OnScreenDisplay);
			osm.DisplayInterval = cs.DisplayInterval;
			osm.DisplayRender = cs.DisplayRender;
			osm.ScrollEnable = cs.OSDScrollEnable;

			bool presentation = cs.ScreenSaverDisable || cs.StandByDisable;
			if (presentation && !MyPresentationMode)
			{
				MyPresentationMode = SystemController.StartPresentationMode();
			}
			else if (!presentation && MyPresentationMode)
			{
				SystemController.EndPresentationMode();
				MyPresentationMode = false;
			}
			MyNexusCommander.Update();
		}

		private void ContextMenuItem_Click(object sender, EventArgs e)
		{
			ConfigState cs = MyConfigManager.GetState();
			int mode = Array.IndexOf(MyOSDModeItems, sender);
			if (mode >= 0)
			{
				cs.OnScreenDisplay = mode;
			}
			else if (sender == MyConnectionsDisableItem)
			{
				cs.ConnectionsDisable = !cs.ConnectionsDisable;
			}
			else if (sender == MyOSDStandaloneItem)
			{
				cs.OSDStandalone = !cs.OSDStandalone;
			}
			else if (sender == MyScreenSaverDisableItem)
			{
				cs.ScreenSaverDisable = !cs.ScreenSaverDisable;
			}
			else if (sender == MyStandByDisableItem)
			{
				cs.StandByDisable = !cs.StandByDisable;
			}
			MyConfigManager.SetState(cs);
			SaveConfiguration();
			ApplyConfiguration();
		}

		private void ShowItem_Click(object sender, EventArgs e)
		{
			Show();
			WindowState = FormWindowState.Normal;
			Activate();
		}

		/// <summary>
		/// Shows the activation wizard over this window; the licence file goes beside the settings
		/// file. The wizard hides itself when done and is shown again, on its key page, next time.
		/// </summary>
		private void ActivateItem_Click(object sender, EventArgs e)
		{
			if (MyActivationWizard == null || MyActivationWizard.IsDisposed)
			{
				MyActivationWizard = new ActivationWizard(this, GetDataFile(LICENCEFILE), VERSION);
			}
			MyActivationWizard.Show(this);
			MyActivationWizard.Activate();
		}

		private void ExitItem_Click(object sender, EventArgs e)
		{
			MyExit = true;
			Close();
		}

		/// <summary>
		/// The message loop's context for this start: the window's own, or, for a hidden start,
		/// one without a main form that ends when the window closes (a hidden main form would
		/// stop the window's timers under Mono).
		/// </summary>
		public ApplicationContext CreateApplicationContext()
		{
			if (MyStartupOption == StartupOption.StartHidden)
			{
				ApplicationContext context = new ApplicationContext();
				FormClosed += delegate { Application.ExitThread(); };
				return context;
			}
			return new ApplicationContext(this);
		}

		private void UrWmpService_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (!MyExit && e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				Hide();
				return;
			}
			if (MyPresentationMode)
			{
				SystemController.EndPresentationMode();
				MyPresentationMode = false;
			}
			MyNexusCommander.Stop();
			MyMediaController.Close();
			MyActionManager.DisposeWizard();
			MyNotifyIcon.Visible = false;
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();

			MyDashBoard = new DashBoard();
			MyDashBoard.Dock = DockStyle.Top;
			MyDashBoard.Height = 160;
			MyDashBoard.BackColor = Color.FromArgb(40, 48, 64);

			MyOSDModeItems = new ToolStripMenuItem[]
			{
				new ToolStripMenuItem("Off", null, ContextMenuItem_Click),
				new ToolStripMenuItem("Show On Change", null, ContextMenuItem_Click),
				new ToolStripMenuItem("Always Show", null, ContextMenuItem_Click),
			};
			MyOSDMenuItem = new ToolStripMenuItem("On Screen Display", null, MyOSDModeItems);
			MyConnectionsDisableItem = new ToolStripMenuItem("Disable Connections", null, ContextMenuItem_Click);
			MyOSDStandaloneItem = new ToolStripMenuItem("OSD Without Phone", null, ContextMenuItem_Click);
			MyScreenSaverDisableItem = new ToolStripMenuItem("Disable Screen Saver", null, ContextMenuItem_Click);
			MyStandByDisableItem = new ToolStripMenuItem("Disable Stand By", null, ContextMenuItem_Click);
			MyShowItem = new ToolStripMenuItem("Show", null, ShowItem_Click);
			MyExitItem = new ToolStripMenuItem("Exit", null, ExitItem_Click);
			MyActivateItem = new ToolStripMenuItem("Activate", null, ActivateItem_Click);
			MyActivateButton = new Button();
			MyActivateButton.Text = "Activate";
			MyActivateButton.Dock = DockStyle.Bottom;
			MyActivateButton.Click += new EventHandler(ActivateItem_Click);

			MyActionListView = new ListView();
			MyActionListView.View = View.Details;
			MyActionListView.HeaderStyle = ColumnHeaderStyle.None;
			MyActionListView.Columns.Add("No.", 40);
			MyActionListView.Columns.Add("Label", 120);
			MyActionListView.Columns.Add("Action", 236);
			MyActionListView.FullRowSelect = true;
			MyActionListView.MultiSelect = false;
			MyActionListView.HideSelection = false;
			MyActionListView.ShowItemToolTips = true;
			MyActionListView.Dock = DockStyle.Fill;
			MyActionPanel = new FlowLayoutPanel();
			MyActionPanel.Dock = DockStyle.Bottom;
			MyActionPanel.Height = 32;
			MyActionButtons = new Button[5];
			string[] actionTexts = { "Create", "Edit", "Remove", "Move Up", "Move Down" };
			for (int i = 0; i < MyActionButtons.Length; i++)
			{
				MyActionButtons[i] = new Button();
				MyActionButtons[i].Text = actionTexts[i];
				MyActionButtons[i].Width = 76;
				MyActionButtons[i].Click += new EventHandler(ActionButton_Click);
				MyActionPanel.Controls.Add(MyActionButtons[i]);
			}

			MyContextMenu = new ContextMenuStrip();
			MyContextMenu.Items.AddRange(new ToolStripItem[]
			{
				MyOSDMenuItem,
				MyConnectionsDisableItem,
				MyOSDStandaloneItem,
				MyScreenSaverDisableItem,
				MyStandByDisableItem,
				new ToolStripSeparator(),
				MyShowItem,
				MyActivateItem,
				MyExitItem,
			});

			MyNotifyIcon = new NotifyIcon();
			MyNotifyIcon.Icon = SystemIcons.Application;
			MyNotifyIcon.Text = "DalteLix";
			MyNotifyIcon.ContextMenuStrip = MyContextMenu;
			MyNotifyIcon.DoubleClick += new EventHandler(ShowItem_Click);
			MyNotifyIcon.Visible = true;

			this.ClientSize = new Size(420, 160 + 200 + MyActionPanel.Height + MyActivateButton.Height);
			this.Controls.Add(MyDashBoard);
			this.Controls.Add(MyActivateButton);
			this.Controls.Add(MyActionPanel);
			this.Controls.Add(MyActionListView);
			MyActionPanel.BringToFront();
			MyActionListView.BringToFront();
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "UrWmpService";
			this.Text = "DalteLix";
			this.FormClosing += new FormClosingEventHandler(UrWmpService_FormClosing);
			this.ResumeLayout(false);
		}
	}
}

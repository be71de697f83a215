using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DalteLix.Action;
using DalteLix.Config;
using DalteLix.Input;
using DalteLix.Message.Mobile;
using DalteLix.Widget;
using WellaZo.Device;
using Xunit;

namespace DalteLix.Tests
{
	/// <summary>
	/// The action list on the main window, the wizard that the window's buttons open, the
	/// actions file beside the settings, and running the actions.
	/// </summary>
	public class ActionTests
	{
		/// <summary>
		/// GetField returns null for a misspelt or renamed field, which makes this throw
		/// NullReferenceException rather than fail an assertion.
		/// </summary>
		private static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}

		private static UrWmpService Start()
		{
			UrWmpService service = new UrWmpService(StartupOption.StartNormal);
			service.Show();
			return service;
		}

		private static ListView List(UrWmpService service)
		{
			// Single throws unless the window holds exactly one ListView.
			return service.Controls.OfType<ListView>().Single();
		}

		private static void Click(UrWmpService service, string text)
		{
			// Only buttons in the window's single FlowLayoutPanel are searched, and the text must
			// match exactly.
			service.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.Text == text).PerformClick();
		}

		private static void Select(UrWmpService service, int row)
		{
			// Row 0 is not an action, so action n sits at row n + 1.
			List(service).Items[row].Selected = true;
		}

		/// <summary>
		/// Clicks the window's button that opens the wizard and runs the script in the wizard
		/// once it shows; the script ends with Finish, which ends the dialog.
		/// </summary>
		private static void InWizard(UrWmpService service, string button, Action<ActionWizard> script)
		{
			// The same wizard instance is reused for every open, so its private field can be
			// captured before the click.
			ActionWizard wizard = Field<ActionWizard>(service.GetActionManager(), "MyActionWizard");
			Exception failure = null;
			EventHandler shown = null;
			shown = delegate
			{
				// VisibleChanged also fires on hiding; only the first show runs the script, and
				// unhooking keeps a later open from running it again.
				if (!wizard.Visible) return;
				wizard.VisibleChanged -= shown;
				// Posting runs the script inside the dialog's own message loop after the show
				// completes; the click below does not return until the dialog ends.
				wizard.BeginInvoke(new MethodInvoker(delegate
				{
					try { script(wizard); }
					catch (Exception e) { failure = e; wizard.Close(); }
				}));
			};
			wizard.VisibleChanged += shown;
			Click(service, button);
			Assert.False(wizard.Visible);
			if (failure != null) throw new Exception("In the wizard: " + failure.Message, failure);
		}

		private static void Next(ActionWizard wizard, string radio)
		{
			Field<RadioButton>(wizard, radio).Checked = true;
			Field<Button>(wizard, "MyButtonActionNext").PerformClick();
		}

		private static void Finish(ActionWizard wizard)
		{
			Field<Button>(wizard, "MyButtonActionFinish").PerformClick();
		}

		private static void Key(ushort vk, bool down)
		{
			KeyBoardController.SendVirtualKey(vk, down);
			// The condition is never met, so this pumps messages for the whole wait and lets the
			// injected key arrive before the next one.
			PhoneClient.Pump(() => false, 150);
		}

		private static void CreateOpen(UrWmpService service, string label, string location)
		{
			InWizard(service, "Create", w =>
			{
				Next(w, "MyRadioButtonActionOpen");
				Field<TextBox>(w, "MyTextBoxActionOpenLabel").Text = label;
				Field<TextBox>(w, "MyTextBoxActionOpenLocation").Text = location;
				Finish(w);
			});
		}

		private static string[] Labels(ActionManager am)
		{
			int offset = 0, size = 0, count = 0;
			// Asks for the first 100 labels; a null page becomes an empty array so array
			// assertions still work.
			return am.CreateActionsPage(ref offset, 100, ref size, ref count) ?? new string[0];
		}

		[Fact]
		public void TheWizardCreatesOpenInputAndFunctionActionsThatAreListedSavedAndReadBack()
		{
			string folder = TestData.NewDataFolder();
			UrWmpService service = Start();
			string file = Path.Combine(folder, "notes.txt");
			File.WriteAllText(file, "notes");
			CreateOpen(service, "Notes", file);
			CreateOpen(service, "Site", "http://127.0.0.1:9/page");

			InWizard(service, "Create", w =>
			{
				Next(w, "MyRadioButtonActionInput");
				TextBox label = Field<TextBox>(w, "MyTextBoxActionInputLabel");
				label.Focus();
				// Injected keys reach only the foreground window, so the wizard must hold focus.
				MouseTests.Focus(w);
				// A typed < or > is refused: the label is written into the actions file.
				Key(0x10, true); Key(0xBC, true); Key(0xBC, false); Key(0x10, false);
				Key(0x4B, true); Key(0x4B, false);
				Key(0x10, true); Key(0xBE, true); Key(0xBE, false); Key(0x10, false);
				Assert.Equal("k", label.Text);

				TextBox combo = Field<TextBox>(w, "MyTextBoxActionInputCombo");
				combo.Focus();
				// The whole chord is held before release, so it is recorded as one entry; entries
				// are joined with " | ".
				Key(0x11, true); Key(0x10, true); Key(0x4B, true); Key(0x4B, false); Key(0x10, false); Key(0x11, false);
				Key(0x41, true); Key(0x41, false);
				Key(0x74, true); Key(0x74, false);
				Assert.Equal("Ctrl + Shift + K | a | F5", combo.Text);

				// Pressed with the pointer over it, the Clear button takes its press colour.
				GlassView clear = Field<GlassView>(w, "MyGlassViewActionInputClear");
				// The protected handlers are invoked directly, so no real pointer is needed.
				typeof(Control).GetMethod("OnMouseEnter", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(clear, new object[] { EventArgs.Empty });
				typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(clear, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
				Assert.Equal(clear.MouseDownBackColor, Field<System.Drawing.Color>(clear, "MyBackColor"));
				Finish(w);
			});

			InWizard(service, "Create", w =>
			{
				Next(w, "MyRadioButtonActionFunction");
				Field<ComboBox>(w, "MyComboBoxActionFunctionId").SelectedIndex = 2;
				Finish(w);
			});

			string[] labels = { "Notes", "Site", "k", "Monitor Standby" };
			string[] descriptions = { "Open \"" + file + "\"", "Open \"http://127.0.0.1:9/page\"", "Type \"Ctrl + Shift + K | a | F5\"", "Function \"Monitor Standby\"" };
			ListView list = List(service);
			// One extra row for the non-action row 0; column 1 is the label and column 2 the
			// description.
			Assert.Equal(labels.Length + 1, list.Items.Count);
			for (int i = 0; i < labels.Length; i++)
			{
				Assert.Equal(labels[i], list.Items[i + 1].SubItems[1].Text);
				Assert.Equal(descriptions[i], list.Items[i + 1].SubItems[2].Text);
			}
			TestData.Exit(service);

			// A fresh start checks that everything was read back from the actions file.
			service = Start();
			ActionManager am = service.GetActionManager();
			Assert.Equal(labels, Labels(am));
			Assert.Equal(file, ((ActionExecuteOpen)am.GetAction(0)).GetLocation());
			ActionExecuteInput input = (ActionExecuteInput)am.GetAction(2);
			// In SendKeys syntax ^ is Ctrl, + is Shift and braces name a special key.
			Assert.Equal("^+Ka{F5}", input.GetSendTokens());
			Assert.Equal("Ctrl + Shift + K | a | F5", input.GetKeys());
			Assert.Equal(2, ((ActionExecuteFunction)am.GetAction(3)).GetFunctionID());
			Assert.Equal(labels.Length + 1, List(service).Items.Count);
			TestData.Exit(service);
		}

		[Fact]
		public void EditRemoveAndMoveChangeTheListAndTheFileAndTheListSurvivesARestart()
		{
			string folder = TestData.NewDataFolder();
			UrWmpService service = Start();
			CreateOpen(service, "A", "a.txt");
			CreateOpen(service, "B", "b.txt");
			CreateOpen(service, "C", "c.txt");
			ActionManager am = service.GetActionManager();
			string path = Path.Combine(folder, "Actions.xml");
			// The file is read on every call, so each check proves the change was saved at once.
			Func<string[]> saved = () => XDocumentLabels(path);

			Select(service, 1);
			Click(service, "Move Down");
			Assert.Equal(new[] { "B", "A", "C" }, Labels(am));
			Assert.Equal(new[] { "B", "A", "C" }, saved());
			// The selection follows the moved row.
			Assert.True(List(service).Items[2].Selected);

			Select(service, 3);
			Click(service, "Move Up");
			Assert.Equal(new[] { "B", "C", "A" }, saved());
			Click(service, "Move Up");
			Assert.Equal(new[] { "C", "B", "A" }, saved());
			// The first row cannot move up, nor the last down.
			Click(service, "Move Up");
			Select(service, 3);
			Click(service, "Move Down");
			Assert.Equal(new[] { "C", "B", "A" }, saved());

			Select(service, 2);
			InWizard(service, "Edit", w =>
			{
				Assert.Equal("B", Field<TextBox>(w, "MyTextBoxActionOpenLabel").Text);
				Field<TextBox>(w, "MyTextBoxActionOpenLabel").Text = "B2";
				Finish(w);
			});
			Assert.Equal(new[] { "C", "B2", "A" }, saved());

			Select(service, 1);
			Click(service, "Remove");
			Assert.Equal(new[] { "B2", "A" }, saved());
			// Two actions plus row 0.
			Assert.Equal(3, List(service).Items.Count);
			TestData.Exit(service);

			service = Start();
			Assert.Equal(new[] { "B2", "A" }, Labels(service.GetActionManager()));
			Assert.Equal("Open \"b.txt\"", List(service).Items[1].SubItems[2].Text);
			TestData.Exit(service);
		}

		[Fact]
		public void AnActionsFileThatCannotBeReadStartsAnEmptyList()
		{
			string folder = TestData.NewDataFolder();
			Directory.CreateDirectory(folder);
			// The root element is never closed, so the file cannot be parsed.
			File.WriteAllText(Path.Combine(folder, "Actions.xml"), "<ActionCollection><Action class=\"none\"><Label>x</Label></Action>");
			UrWmpService service = Start();
			Assert.Empty(Labels(service.GetActionManager()));
			// With no actions, only row 0 remains.
			Assert.Equal("No.", List(service).Items.Cast<ListViewItem>().Single().Text);
			TestData.Exit(service);
		}

		[Fact]
		public void ThePhonesActionsPageListsTheLabelsAPageAtATimeAndRunsTheChosenOne()
		{
			UrWmpService service = PhoneClient.StartService();
			object settings = Field<object>(service, "MyConfigManager");
			// A page size of 2 splits the three actions across two pages.
			Field<ConfigState>(settings, "MyConfigState").PageSize = 2;
			PhoneClient phone = new PhoneClient();
			Assert.True(phone.Handshake());
			Assert.NotNull(phone.Login(service.GetConfigState().Password, UrWmpService.VERSION));
			foreach (int id in new[] { 1, 3, 5 })
			{
				ActionExecuteFunction function = new ActionExecuteFunction(ActionExecuteFunction.FUNCTIONLABEL[id]);
				function.SetFunctionID(id);
				service.GetActionManager().AddAction(function);
			}
			Func<int, int[], PhoneClient.Reply> select = (offset, path) => phone.Request(500, 2000, new int[][] { new int[] { offset, 0 }, path }, null, null, 2000);

			PhoneClient.Reply first = select(0, new[] { 4 });
			Assert.Equal("Actions", first.Strs[LISTOPTION.STRS.META][0]);
			Assert.Equal(new[] { "Monitor On", "Shut Down" }, first.Strs[LISTOPTION.STRS.ITEM]);
			// LISTSIZE counts every action, not only those on the page.
			Assert.Equal(3, first.Ints[LISTOPTION.INTS.PARM][LISTOPTION.INTS.PARMS.LISTSIZE]);
			PhoneClient.Reply second = select(2, new[] { 4 });
			Assert.Equal(new[] { "Log Off" }, second.Strs[LISTOPTION.STRS.ITEM]);
			Assert.Equal(2, second.Ints[LISTOPTION.INTS.PARM][LISTOPTION.INTS.PARMS.OFFSET]);

			TextWriter error = Console.Error;
			StringWriter said = new StringWriter();
			// Running the action reports through standard error; the writer is restored in finally
			// so later tests are unaffected.
			Console.SetError(said);
			try
			{
				// Path { 4, 2 } picks the action at index 2, Log Off; the request must get no
				// reply.
				Assert.Null(phone.Request(500, 2000, new int[][] { new int[] { 2, 0 }, new int[] { 4, 2 } }, null, null, 500));
				Assert.True(PhoneClient.Pump(() => said.ToString().Contains("refused")));
			}
			finally
			{
				Console.SetError(error);
			}
			// Log off, forced.
			Assert.Contains("ExitWindowsEx(0x4)", said.ToString());
			phone.Close(service);
			TestData.Exit(service);
		}

		private static string[] XDocumentLabels(string path)
		{
			// Matching on LocalName ignores any namespace; labels come in file order.
			return System.Xml.Linq.XDocument.Load(path).Descendants().Where(e => e.Name.LocalName == "Label").Select(e => e.Value).ToArray();
		}

		[Fact]
		public void RecordedKeysAndTheirSendKeysTokens()
		{
			string send, text;
			Assert.True(KeyMap.GetActionKeyToken(Keys.F1, out send, out text));
			Assert.Equal("{F1}", send);
			Assert.Equal("F1", text);
			Assert.True(KeyMap.GetActionKeyToken(Keys.Enter, out send, out text));
			Assert.Equal("{ENTER}", send);
			Assert.True(KeyMap.GetActionKeyToken(Keys.Left, out send, out text));
			Assert.Equal("{LEFT}", send);
			// Plain letter keys have no token, and send is left empty.
			Assert.False(KeyMap.GetActionKeyToken(Keys.A, out send, out text));
			Assert.Equal(string.Empty, send);
		}

		[Fact]
		public void OpenHandsAMediaFileToThePlayerAndAnyOtherFileOrUrlToTheShell()
		{
			string song = Path.Combine(Path.GetDirectoryName(PlayerTestData.Library()), "song1.mp3");
			string folder = TestData.NewDataFolder();
			// An opener first on the path writes down what the shell is asked to open.
			string path = Environment.GetEnvironmentVariable("PATH");
			// PATH is restored in finally because the opener is placed first on it.
			string opened = TestData.FakeOpener(folder);
			try
			{
				UrWmpService service = new UrWmpService(StartupOption.StartHidden);
				ActionManager am = service.GetActionManager();
				string[] locations = { song, Path.Combine(folder, "Config.xml"), "http://127.0.0.1:9/page?a=1&b=2" };
				foreach (string location in locations)
				{
					ActionExecuteOpen open = new ActionExecuteOpen(location, service.GetMediaController());
					// The constructor's string is the label; the location is set separately.
					open.SetLocation(location);
					am.AddAction(open);
				}
				string[] info = null;
				// A media file goes to the player, not the shell, so nothing is written to the
				// opener's file.
				am.Execute(0);
				service.GetMediaController().GetCurrentMediaInfo(ref info);
				Assert.Equal(PlayerTestData.Titles[1], info[0]);

				am.Execute(1);
				Assert.True(PhoneClient.Pump(() => File.Exists(opened)));
				am.Execute(2);
				// One line is written per shell open, so two lines mean both opens arrived.
				Assert.True(PhoneClient.Pump(() => File.ReadAllLines(opened).Length == 2));
				Assert.Equal(new[] { locations[1], locations[2] }, File.ReadAllLines(opened));
				TestData.Exit(service);
			}
			finally
			{
				Environment.SetEnvironmentVariable("PATH", path);
			}
		}

		[Fact]
		public void InputSendsItsKeysToTheFocusedWindow()
		{
			TestData.NewDataFolder();
			UrWmpService service = new UrWmpService(StartupOption.StartHidden);
			Form window = new Form();
			TextBox box = new TextBox();
			window.Controls.Add(box);
			window.Show();
			box.Focus();
			MouseTests.Focus(window);
			Keys combo = Keys.None;
			box.KeyDown += delegate(object o, KeyEventArgs e) { if (e.KeyCode == Keys.K) combo = e.KeyData; };

			ActionExecuteInput input = new ActionExecuteInput("Keys");
			// Ctrl+Shift+K, then "ab", a backspace and "c", which leaves "ac".
			input.SetSendTokens("^+Kab{BACKSPACE}c");
			service.GetActionManager().AddAction(input);
			service.GetActionManager().Execute(0);
			// On failure, the box's actual text is reported.
			Assert.True(PhoneClient.Pump(() => box.Text == "ac"), box.Text);
			Assert.Equal(Keys.K | Keys.Control | Keys.Shift, combo);
			window.Dispose();
			TestData.Exit(service);
		}

		[Fact]
		public void FunctionCallsItsSystemFunctionAndTheStandInRefusesToEndTheSession()
		{
			TestData.NewDataFolder();
			UrWmpService service = new UrWmpService(StartupOption.StartHidden);
			ActionManager am = service.GetActionManager();
			// One action per id, so each action's index equals its function id.
			for (int id = 0; id < ActionExecuteFunction.FUNCTIONLABEL.Length; id++)
			{
				ActionExecuteFunction function = new ActionExecuteFunction(ActionExecuteFunction.FUNCTIONLABEL[id]);
				function.SetFunctionID(id);
				am.AddAction(function);
			}
			TextWriter error = Console.Error;
			StringWriter said = new StringWriter();
			Console.SetError(said);
			try
			{
				// Ids 3 to 5 end the session; what is called writes a "refused" line instead.
				am.Execute(3);
				am.Execute(4);
				am.Execute(5);
			}
			finally
			{
				Console.SetError(error);
			}
			// Shut down, reboot and log off, each forced.
			Assert.Equal(new[] { "0x5", "0x6", "0x4" }, said.ToString().Split('\n').Where(l => l.Contains("refused")).Select(l => l.Substring(l.IndexOf('(') + 1, 3)).ToArray());
			TestData.Exit(service);
		}
	}
}

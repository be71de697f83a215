using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using DalteLix.Activation;
using DalteLix.Licence;
using DalteLix.Widget;
using Xunit;

namespace DalteLix.Tests
{
	/// <summary>
	/// The activation wizard as the main window opens it, with the licence server setting (this
	/// test host's App.config) on a closed port of this machine, and the licence file's layout.
	/// </summary>
	public class ActivationTests
	{
		/// <summary>
		/// Cancel hides the wizard rather than closing it, so the tray's Activate shows the same
		/// form again, back on its key page.
		/// </summary>
		[Fact]
		public void WizardOpensOnItsKeyPageFromTheWindowAndTheTray()
		{
			TestData.NewDataFolder();
			UrWmpService service = new UrWmpService(StartupOption.StartNormal);
			service.Show();
			service.Controls.OfType<Button>().Single(b => b.Text == "Activate").PerformClick();
			ActivationWizard wizard = Wizard();
			Assert.True(wizard.Visible);
			Assert.Equal(ActivationWizard.ID_TAB_USER, Page(wizard));

			Find<Button>(wizard, "MyButtonActivationCancel").PerformClick();
			TestData.TrayItem(service, "Activate").PerformClick();
			Assert.Same(wizard, Wizard());
			Assert.True(wizard.Visible);
			Assert.Equal(ActivationWizard.ID_TAB_USER, Page(wizard));
			Close(service, wizard);
		}

		/// <summary>
		/// Only three groups, with spaces around them, against the four groups of the key used
		/// elsewhere.
		/// </summary>
		[Fact]
		public void KeyOfTheWrongLengthGoesToTheInvalidPageWithoutTheServer()
		{
			TestData.NewDataFolder();
			UrWmpService service = new UrWmpService(StartupOption.StartHidden);
			ActivationWizard wizard = Open(service);
			// The server setting is a closed port: a call to it would end on the Network page.
			Assert.Equal(ActivationWizard.ID_TAB_INVALID, Submit(wizard, " ABC-1234-5678 "));
			Close(service, wizard);
		}

		[Fact]
		public void KeyOfTheRightFormIsRefusedByTheClosedServerAndNothingIsActivated()
		{
			string folder = TestData.NewDataFolder();
			UrWmpService service = new UrWmpService(StartupOption.StartHidden);
			ActivationWizard wizard = Open(service);
			// A key of four groups reaches the server. The closed port ends on the Network page,
			// and neither the mode nor the licence file changes.
			Assert.Equal(ActivationWizard.ID_TAB_NETWORK, Submit(wizard, "ABC-1234-5678-9012"));
			Assert.False(service.FullVersionMode);
			Assert.False(File.Exists(Path.Combine(folder, "Licence.xml")));
			Close(service, wizard);
		}

		[Fact]
		public void CancelClosesTheWizardAndClosingIsRefusedWhileValidating()
		{
			TestData.NewDataFolder();
			UrWmpService service = new UrWmpService(StartupOption.StartHidden);
			ActivationWizard wizard = Open(service);
			Find<Button>(wizard, "MyButtonActivationCancel").PerformClick();
			Assert.False(wizard.Visible);

			wizard = Open(service);
			// Okay is pressed directly, not through Submit, so that nothing runs this thread's
			// messages before Close.
			Find<TextBox>(wizard, "MyTextBoxActivationKey").Text = "ABC-1234-5678-9012";
			Find<Button>(wizard, "MyButtonActivationOkay").PerformClick();
			// The worker's answer waits for this thread, so the wizard is still validating here.
			wizard.Close();
			Assert.True(wizard.Visible);
			Assert.False(wizard.IsDisposed);
			// Once messages run, the worker's answer arrives and the wizard leaves the progress
			// page.
			Assert.Equal(ActivationWizard.ID_TAB_NETWORK, Wait(wizard));
			// On the Network page, Okay hides the wizard.
			Find<Button>(wizard, "MyButtonActivationOkay").PerformClick();
			Assert.False(wizard.Visible);
			Close(service, wizard);

			// A progress view disposed while it runs stops its animation.
			ProgressView progress = new ProgressView();
			progress.Run = true;
			progress.Dispose();
			Assert.False(progress.Run);
		}

		[Fact]
		public void LicenceFileFollowsLicenceFormatsLayout()
		{
			string folder = TestData.NewDataFolder();
			LicenceManager lm = new LicenceManager(UrWmpService.VERSION);
			lm.Processors.Add("CPU-1");
			lm.NetworkAdapters.AddRange(new string[] { "00:11:22:33:44:55", "66:77:88:99:AA:BB" });
			lm.ActivationKey = "ABC-1234-5678-9012";
			lm.ActivationDate = new DateTime(2020, 5, 6, 7, 8, 9);
			// The subfolder "none" does not exist, so the write returns false instead of throwing.
			Assert.False(lm.WriteLicenceToFile(Path.Combine(folder, "none", "Licence.xml")));
			Directory.CreateDirectory(folder);
			string path = Path.Combine(folder, "Licence.xml");
			Assert.True(lm.WriteLicenceToFile(path));

			XmlDocument doc = new XmlDocument();
			doc.Load(path);
			XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
			ns.AddNamespace("l", LicenceFormat.NameSpace);
			XmlElement root = doc.DocumentElement;
			Assert.Equal(LicenceFormat.LicenceCollectionTag, root.LocalName);
			Assert.Equal(LicenceFormat.NameSpace, root.NamespaceURI);
			// The collection's version attribute is written as "1".
			Assert.Equal("1", root.GetAttribute(LicenceFormat.LicenceCollectionAttributeVersion));
			Assert.NotEmpty(root.GetAttribute(LicenceFormat.LicenceCollectionAttributeTimeStamp));
			Assert.Equal(lm.ActivationKey, Text(root, ns, "l:ActivationCollection/l:Key"));
			// Read back as local time, the written date must equal the one set, to the second.
			Assert.Equal(lm.ActivationDate, XmlConvert.ToDateTime(Text(root, ns, "l:ActivationCollection/l:Date"), XmlDateTimeSerializationMode.Local));
			Assert.Equal("CPU-1", Text(root, ns, "l:ProcessorCollection/l:ID"));
			Assert.Equal(2, root.SelectNodes("l:NetworkCollection/l:MAC", ns).Count);
			Assert.Equal("66:77:88:99:AA:BB", root.SelectNodes("l:NetworkCollection/l:MAC", ns)[1].InnerText);
			// No hard disk IDs were added, yet the collection is still written, empty.
			Assert.NotNull(root.SelectSingleNode("l:HarddiskCollection", ns));
			Assert.Equal(0, root.SelectNodes("l:HarddiskCollection/*", ns).Count);
		}

		private static ActivationWizard Open(UrWmpService service)
		{
			// No test may reach the server that the code names.
			Assert.StartsWith("http://127.0.0.1:", ConfigurationManager.AppSettings["LicenceServer"]);
			TestData.TrayItem(service, "Activate").PerformClick();
			return Wizard();
		}

		private static ActivationWizard Wizard()
		{
			// Single fails if the tray opened a second wizard instead of showing the first again.
			return Application.OpenForms.OfType<ActivationWizard>().Single();
		}

		/// <summary>
		/// Types the key, presses Okay and returns the page the wizard ends on.
		/// </summary>
		private static int Submit(ActivationWizard wizard, string key)
		{
			Find<TextBox>(wizard, "MyTextBoxActivationKey").Text = key;
			Find<Button>(wizard, "MyButtonActivationOkay").PerformClick();
			// Okay shows the progress page at once, before the worker answers.
			Assert.Equal(ActivationWizard.ID_TAB_PROGRESS, Page(wizard));
			return Wait(wizard);
		}

		/// <summary>
		/// Runs this thread's messages until the wizard leaves its progress page, 20 s at most.
		/// </summary>
		private static int Wait(ActivationWizard wizard)
		{
			Stopwatch watch = Stopwatch.StartNew();
			// A timeout also returns, still on the progress page, so the caller's assertion fails
			// instead of the test hanging.
			while (Page(wizard) == ActivationWizard.ID_TAB_PROGRESS && watch.ElapsedMilliseconds < 20000)
			{
				// The worker's answer is only handled while this thread runs its messages.
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
			return Page(wizard);
		}

		private static int Page(ActivationWizard wizard)
		{
			return Find<TabControl>(wizard, "MyTabControlActivationWizard").SelectedIndex;
		}

		private static T Find<T>(Control parent, string name) where T : Control
		{
			// Searches nested controls too. Single fails on no match or on two controls of the
			// name.
			return (T)parent.Controls.Find(name, true).Single();
		}

		private static string Text(XmlNode node, XmlNamespaceManager ns, string xpath)
		{
			return node.SelectSingleNode(xpath, ns).InnerText;
		}

		private static void Close(UrWmpService service, ActivationWizard wizard)
		{
			// A hidden wizard stays in Application.OpenForms. Disposing it keeps Wizard()'s Single
			// to one form in the next test.
			wizard.Dispose();
			TestData.Exit(service);
		}
	}
}

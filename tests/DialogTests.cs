/*
 * Drives AboutUsDlg and ActivateLicDlg from the Main storyboard through the stub AppKit. Open
 * loads a scene, gives it a fresh presenting controller and presents it. Field reads outlets by
 * key, and Click presses a button by title while capturing console output, where the stub NSAlert
 * writes its text. The activation tests read and delete real files in the PSTUnlock folder of the
 * user's profile.
 */
using System;
using System.IO;
using System.Linq;
using AppKit;
using Foundation;
using MacMBoxExport;
using Xunit;

namespace MacMBoxExport.Tests
{
    public class DialogTests
    {
        /// <summary>
        /// Test 754 reads the ErrorLog.txt that Log writes under Constants.PRODUCTNAMEDIR from this
        /// folder, so both must name the same folder.
        /// </summary>
        private static readonly string ProductDir = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + "/PSTUnlock";

        private static T Load<T>(string identifier) where T : NSViewController
        {
            return (T)NSStoryboard.FromName("Main", null).InstantiateControllerWithIdentifier(identifier);
        }

        private static T Open<T>(string identifier) where T : NSViewController
        {
            var dialog = Load<T>(identifier);
            var presentor = new NSViewController();
            // Reflection lets Open serve any dialog type with a public Presentor property; a type
            // without one gives a NullReferenceException here.
            typeof(T).GetProperty("Presentor").SetValue(dialog, presentor);
            presentor.PresentViewControllerAsModalWindow(dialog);
            return dialog;
        }

        private static NSTextField Field(NSObject dialog, string outlet)
        {
            return (NSTextField)dialog.ValueForKey((NSString)outlet);
        }

        private static string Printed(Action action)
        {
            var output = new StringWriter();
            // The redirect stays in place until the next call, so every test shares whichever
            // writer was set last.
            Console.SetOut(output);
            action();
            return output.ToString();
        }

        // Clicks the button of that title and gives what the dialog printed.
        private static string Click(NSViewController dialog, string title)
        {
            return Printed(() => dialog.View.Subviews.OfType<NSButton>().Single(b => b.Title == title).PerformClick(dialog));
        }

        [Fact]
        public void AboutShowsTheProductAndOkClosesIt()
        {
            var about = Open<AboutUsDlg>("AboutUsDlg");

            Assert.Equal(Constants.PRODUCTNAMEFORIMAGE1, Field(about, "ProdNameLabelText").StringValue);
            Assert.Equal(Constants.ABOUTUS_VERSION, Field(about, "Text1").StringValue);
            Assert.Equal(Constants.ABOUTUS_COPYRIGHT, Field(about, "Text2").StringValue);
            // The stub window returns the same button per kind, so this reads the Hidden flag the
            // dialog set on it.
            Assert.True(about.View.Window.StandardWindowButton(NSWindowButton.ZoomButton).Hidden);

            Click(about, "OK");
            Assert.Null(about.View.Window);

            // AppKit may call ViewWillAppear before the view is in its window.
            var early = Load<AboutUsDlg>("AboutUsDlg");
            // This dialog was never presented, so its View.Window is null, yet the texts must
            // still be filled in.
            early.ViewWillAppear();
            Assert.Equal(Constants.ABOUTUS_VERSION, Field(early, "Text1").StringValue);
            Assert.Equal(Constants.ABOUTUS_COPYRIGHT, Field(early, "Text2").StringValue);
        }

        [Fact]
        public void ActivationRefusesMissingAndWrongDetails()
        {
            File.Delete(ProductDir + "/Config.plist");
            var activate = Open<ActivateLicDlg>("ActivateLicDlg");
            bool hidden = false;
            activate.HideActButton += (sender, e) => hidden = true;
            Assert.Equal(Constants.PRODUCTNAMEFORIMAGE1, Field(activate, "ProdNameLabelText").StringValue);

            // Each Apply reports the first problem it finds: the email, then the key, then a
            // rejection once both are filled.
            Assert.Contains("Email id is missing", Click(activate, "Apply"));
            Field(activate, "EmailText").StringValue = "a@b.example";
            Assert.Contains("License key is missing", Click(activate, "Apply"));
            Field(activate, "LicText").StringValue = "0123456789ABCDEF0123456789ABCDEF";
            Assert.Contains("Wrong Email id or License key", Click(activate, "Apply"));
            // A refused key must leave no config file, raise no HideActButton and keep the window
            // open.
            Assert.False(File.Exists(ProductDir + "/Config.plist"));
            Assert.False(hidden);
            Assert.NotNull(activate.View.Window);

            Click(activate, "OK");
            Assert.Null(activate.View.Window);
        }

        [Fact]
        public void ConfigFileKeepsEncryptedEntriesAndReportsAMissingFile()
        {
            var activate = Open<ActivateLicDlg>("ActivateLicDlg");

            Assert.Equal(0, activate.CreateConfigFile("Config.plist"));
            Assert.Equal(0, activate.AddEntryInToConfigFile("Config.plist", "Email:a@b.example"));
            string[] lines = File.ReadAllLines(ProductDir + "/Config.plist");
            // Expected: one header line plus the one entry, neither readable as plain text.
            Assert.Equal(2, lines.Length);
            Assert.DoesNotContain(lines, l => l.Contains("a@b.example") || l.Contains("config File"));
            Assert.Equal("a@b.example", activate.ReadEntryFromConfigFile("Config.plist", "Email:"));
            // AppKit may call ViewWillAppear before the view is in its window.
            var early = Load<ActivateLicDlg>("ActivateLicDlg");
            // A fresh, unpresented dialog reads the same file, so reading does not depend on the
            // window.
            early.ViewWillAppear();
            Assert.Equal("a@b.example", early.ReadEntryFromConfigFile("Config.plist", "Email:"));

            File.Delete(ProductDir + "/Config.plist");
            string logPath = ProductDir + "/ErrorLog.txt";
            // logLength marks where new text will start, so older log entries cannot satisfy the
            // check at 754.
            int logLength = File.Exists(logPath) ? File.ReadAllText(logPath).Length : 0;
            string read = null;
            Assert.Contains("Product config file is missing", Printed(() => read = activate.ReadEntryFromConfigFile("Config.plist", "Email:")));
            Assert.Equal("1", read);
            Assert.Contains("in ActivateLicDlg.RConfig", File.ReadAllText(logPath).Substring(logLength));
        }
    }
}

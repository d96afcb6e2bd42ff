/*
 * Drives AppUtil's message boxes, tips, property listing and recursive delete through real Windows
 * Forms and checks what appears on screen. A message box call blocks until the box closes.
 * WhenBoxOpen therefore arms a timer before that call, and the timer ticks from inside the box's
 * own message loop. There it records what it sees and presses a button, so the call can return and
 * the recorded flags can be asserted. Tips are checked by pumping messages until they close on
 * their own. The delete test blocks a file with chattr and counts failure lines in today's log
 * under the base directory.
 */
using Sunny.UI;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Sense.Algorithm.Chip.Tests
{
    public class AppUtilTests
    {
        /// <summary>Once a message box is open, hands it to act (from the box's own message loop).</summary>
        private static void WhenBoxOpen(Action<UIMessageForm> act)
        {
            // Forms timers tick on the UI thread's message loop, so this timer still fires while a
            // modal box runs its own loop; the 50 ms tick polls until the box is visible.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                UIMessageForm box = Application.OpenForms.OfType<UIMessageForm>().FirstOrDefault(f => f.Visible);
                if (box != null)
                {
                    // Disposed before act, so no second tick can act again while act's button
                    // click is closing the box.
                    timer.Dispose();
                    act(box);
                }
            };
            timer.Start();
        }

        private static void Press(Form box, string button)
        {
            // Single throws when no button, or more than one, has that caption, so a wrong caption
            // fails the test instead of clicking something else.
            box.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
        }

        private static bool MaskOpen()
        {
            // A mask is any open form at half opacity whose bounds equal the screen under the
            // cursor; the form's type plays no part.
            return Application.OpenForms.Cast<Form>().Any(f => f.Opacity == 0.5 && f.Bounds == Screen.GetBounds(Cursor.Position));
        }

        [Fact]
        public void InfoAndErrorBoxesAreModalOverAMaskThatGoesAwayWhenClosed()
        {
            foreach (Action<string> show in new Action<string>[] { AppUtil.ShowInfoBox, AppUtil.ShowErrorBox })
            {
                bool modal = false, masked = false, hasText = false;
                // The flags are only set inside the box's loop; they are asserted after show
                // returns, and show returns because OK was pressed.
                WhenBoxOpen(box =>
                {
                    modal = box.Modal;
                    masked = MaskOpen();
                    hasText = box.Controls.OfType<Label>().Any(l => l.Text == "Saved 3 images");
                    Press(box, "确定");
                });
                show("Saved 3 images");
                Assert.True(modal && masked && hasText);
                // The mask must have closed together with the box, for both the info and the error
                // box.
                Assert.False(MaskOpen());
            }
        }

        [Fact]
        public void AskBoxIsTrueOnlyForOK()
        {
            // Each ShowAskBox gets its own armed timer; the first timer disposed itself before the
            // second is created, so only one presses per box.
            WhenBoxOpen(box => Press(box, "确定"));
            Assert.True(AppUtil.ShowAskBox("Delete?"));
            WhenBoxOpen(box => Press(box, "取消"));
            Assert.False(AppUtil.ShowAskBox("Delete?"));
        }

        [Fact]
        public void TipsShowTheirTextAndCloseByThemselves()
        {
            foreach (Action<string> tip in new Action<string>[] { AppUtil.ShowInfoTip, AppUtil.ShowSuccessTip, AppUtil.ShowErrorTip })
            {
                // Matches any top-most form with a "Done" label; the previous tip has closed by
                // then, so each iteration starts with none.
                Func<bool> shown = () => Application.OpenForms.Cast<Form>().Any(f => f.TopMost && f.Controls.OfType<Label>().Any(l => l.Text == "Done"));
                tip("Done");
                Assert.True(shown());
                Stopwatch watch = Stopwatch.StartNew();
                // The tip closes from a timer tick, which only fires while messages are processed,
                // hence DoEvents; the 5 s cap makes a tip that never closes fail rather than hang.
                while (shown() && watch.ElapsedMilliseconds < 5000)
                {
                    Application.DoEvents();
                }
                Assert.False(shown());
            }
        }

        [Fact]
        public void GetPropertiesListsThePublicProperties()
        {
            // An anonymous type's properties come back by name in declaration order; a null object
            // gives null rather than an empty list.
            Assert.Equal(new[] { "Name", "Count" }, AppUtil.GetProperties(new { Name = "chip", Count = 2 }).Select(p => p.Name));
            Assert.Null(AppUtil.GetProperties<object>(null));
        }

        [Fact]
        public void DeleteDirRecuRemovesATreeAndLogsAFailure()
        {
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Path.Combine(root, "a", "b"));
            File.WriteAllText(Path.Combine(root, "a", "b", "f.txt"), "x");
            File.WriteAllText(Path.Combine(root, "g.txt"), "y");
            AppUtil.DeleteDirRecu(root);
            Assert.False(Directory.Exists(root));

            // An immutable file can't be deleted, not even by root.
            Directory.CreateDirectory(root);
            string locked = Path.Combine(root, "locked.txt");
            File.WriteAllText(locked, "z");
            Process.Start("chattr", "+i " + locked).WaitForExit();
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", DateTime.Now.ToString("yyyy-MM-dd") + ".log");
            // Counts only lines with the failure text, and 0 while no log exists; comparing with
            // the count taken before makes entries already in today's file harmless.
            Func<int> logged = () => File.Exists(log) ? File.ReadAllLines(log).Count(l => l.Contains("删除文件夹失败")) : 0;
            int before = logged();
            try
            {
                AppUtil.DeleteDirRecu(root);
                Assert.True(File.Exists(locked));
                // Exactly one new failure line per failing call, and the call itself does not
                // throw.
                Assert.Equal(before + 1, logged());
            }
            finally
            {
                // The immutable bit is cleared first, or Directory.Delete would fail on the same
                // file.
                Process.Start("chattr", "-i " + locked).WaitForExit();
                Directory.Delete(root, true);
            }
        }
    }
}

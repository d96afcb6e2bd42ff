// Small working replacement for the Sunny.UI control library: only what AppUtil calls
// (UIStyle, UIMessageForm, UIForm's tips, SystemEx.GetCursorPos), written from those calls.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Sunny.UI
{
    /// <summary>
    /// This stub has only three styles. Sunny.UI's UIStyle has more, such as Green and Gray.
    /// </summary>
    public enum UIStyle
    {
        Blue,
        Red,
        Orange
    }

    internal static class StyleColors
    {
        public static Color Of(UIStyle style)
        {
            switch (style)
            {
                case UIStyle.Red: return Color.FromArgb(230, 80, 80);
                case UIStyle.Orange: return Color.FromArgb(220, 155, 40);
                default: return Color.FromArgb(80, 160, 255);
            }
        }
    }

    public static class SystemEx
    {
        /// <summary>The cursor's position on the screen.</summary>
        public static Point GetCursorPos() => Cursor.Position;
    }

    /// <summary>A message box: title, text, OK and, when asked, Cancel.</summary>
    public class UIMessageForm : Form
    {
        public bool IsOK => DialogResult == DialogResult.OK;

        public void ShowMessage(string message, string title, bool showCancel, UIStyle style)
        {
            Color color = StyleColors.Of(style);
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(360, 180);
            Label lblTitle = new Label { Text = title, Dock = DockStyle.Top, Height = 36, BackColor = color, ForeColor = Color.White, TextAlign = ContentAlignment.MiddleLeft };
            Label lblMsg = new Label { Text = message, Location = new Point(16, 48), Size = new Size(328, 80) };
            Button ok = NewButton("确定", DialogResult.OK, color, showCancel ? 160 : 256);
            Controls.AddRange(new Control[] { lblTitle, lblMsg, ok });
            AcceptButton = ok;
            if (showCancel)
            {
                Button cancel = NewButton("取消", DialogResult.Cancel, color, 256);
                Controls.Add(cancel);
                CancelButton = cancel;
            }
        }

        private static Button NewButton(string text, DialogResult result, Color color, int left)
        {
            return new Button { Text = text, DialogResult = result, BackColor = color, ForeColor = Color.White, FlatStyle = FlatStyle.Flat, Bounds = new Rectangle(left, 136, 88, 32) };
        }
    }

    /// <summary>A form; its tips are small top-most notices that close themselves.</summary>
    public class UIForm : Form
    {
        public void ShowInfoTip(string text) => ShowTip(text, Color.FromArgb(80, 160, 255));

        public void ShowSuccessTip(string text) => ShowTip(text, Color.FromArgb(110, 190, 40));

        public void ShowErrorTip(string text) => ShowTip(text, Color.FromArgb(230, 80, 80));

        /// <summary>The notice does not depend on this form, which may be disposed straight after.</summary>
        private static void ShowTip(string text, Color color)
        {
            Form tip = new Form
            {
                Text = text,
                FormBorderStyle = FormBorderStyle.None,
                ShowInTaskbar = false,
                TopMost = true,
                BackColor = color,
                StartPosition = FormStartPosition.Manual,
                Size = new Size(240, 48)
            };
            Rectangle screen = Screen.GetWorkingArea(Cursor.Position);
            tip.Location = new Point(screen.Left + (screen.Width - tip.Width) / 2, screen.Top + (screen.Height - tip.Height) / 2);
            tip.Controls.Add(new Label { Text = text, Dock = DockStyle.Fill, ForeColor = Color.White, TextAlign = ContentAlignment.MiddleCenter });
            Timer timer = new Timer { Interval = 1000 };
            timer.Tick += (s, e) =>
            {
                timer.Dispose();
                tip.Close();
            };
            timer.Start();
            tip.Show();
        }
    }
}

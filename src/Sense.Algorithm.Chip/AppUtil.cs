/*
 * Wraps Sunny.UI message boxes and toast tips in static helpers and adds two utilities: reading a
 * model's public properties by reflection, and deleting a directory tree. The three box methods
 * all go through ShowMessageDialog, which can dim the current screen before showing a modal dialog
 * and returns whether OK was pressed. Reflection and deletion errors are logged through AppLog,
 * not rethrown.
 */
using Sunny.UI;
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Sense.Algorithm.Chip
{
    public static class AppUtil
    {
        public static void ShowInfoBox(string sMsg)
        {
            ShowMessageDialog(sMsg, "Tips Message", false, UIStyle.Blue);
        }

        public static void ShowErrorBox(string sMsg)
        {
            ShowMessageDialog(sMsg, "Error Message", false, UIStyle.Red);
        }

        public static bool ShowAskBox(string sMsg)
        {
            // Passes showMask false, so no dimming overlay appears, and returns true only when the
            // user confirms.
            return ShowMessageDialog(sMsg, "Ask Message", true, UIStyle.Orange, false);
        }

        public static void ShowInfoTip(string sMsg)
        {

            UIForm uForm = new UIForm();
            uForm.ShowInfoTip(sMsg);
            uForm.Dispose();
        }

        public static void ShowSuccessTip(string sMsg)
        {
            UIForm uForm = new UIForm();
            uForm.ShowSuccessTip(sMsg);
            uForm.Dispose();
        }

        public static void ShowErrorTip(string sMsg)
        {
            UIForm uForm = new UIForm();
            uForm.ShowErrorTip(sMsg);
            uForm.Dispose();
        }

        static bool ShowMessageDialog(string message, string title, bool isShowCancel, UIStyle style, bool showMask = true, bool topMost = false)
        {
            Point cursorPos = SystemEx.GetCursorPos();
            // Only the monitor that holds the cursor is dimmed on multi-screen setups.
            Rectangle curScreenBounds = System.Windows.Forms.Screen.GetBounds(cursorPos);

            Form frmMask = null;
            if (showMask)
            {
                frmMask = new Form();
                frmMask.FormBorderStyle = FormBorderStyle.None;
                frmMask.BackColor = Color.FromArgb(0, 0, 0);
                frmMask.Opacity = 0.5;
                frmMask.ShowInTaskbar = false;
                frmMask.StartPosition = FormStartPosition.Manual;
                frmMask.Bounds = curScreenBounds;
                frmMask.Show();
                frmMask.TopMost = true;
                // DoEvents lets the overlay paint before ShowDialog blocks this thread.
                System.Windows.Forms.Application.DoEvents();
            }

            UIMessageForm frm = new UIMessageForm();
            frm.TopMost = true;
            frm.ShowMessage(message, title, isShowCancel, style);
            frm.ShowDialog();
            // IsOK is read before Dispose, because the form's state is gone afterwards.
            var r = frm.IsOK;
            frm.Dispose();

            // The overlay stays up until the dialog is dismissed; when showMask is false it is
            // null and nothing is closed.
            frmMask?.Close();
            return r;
        }

        public static PropertyInfo[] GetProperties<T>(T model)
        {
            PropertyInfo[] properties = null;
            try
            {
                Type type = model.GetType();
                properties = type.GetProperties();
                // Each getter is invoked and its value discarded. If one throws, the catch logs it
                // and the full array is still returned; a null model returns null.
                foreach (PropertyInfo pro in properties)
                {
                    pro.GetValue(model, null);
                }
            }

            catch (Exception ex)
            {
                AppLog.Error("GetProperties Error:" + ex.ToString());
            }

            return properties;
        }

        public static void DeleteDirRecu(string path)
        {
            try
            {
                if (Directory.Exists(path))
                {
                    string[] s = Directory.GetFileSystemEntries(path);
                    foreach (string file in s)
                    {
                        //判断是否文件夹
                        if (File.Exists(file))
                        {
                            File.Delete(file);
                        }
                        else
                        {
                            DeleteDirRecu(file);
                        }
                    }
                    // Without the recursive flag, this succeeds only after the loop has emptied
                    // the folder.
                    Directory.Delete(path);
                }
            }
            catch (Exception ex)
            {
                // A failure inside a nested call is logged there, and the parent keeps going. Its
                // own Directory.Delete then fails too and is logged as well.
                AppLog.Error("删除文件夹失败", ex);
            }
        }
    }
}

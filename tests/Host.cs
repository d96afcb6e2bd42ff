/*
 * Builds the test fixture: a shown form filled by one FormSuperRender, plus helpers. The helpers
 * read the displayed part, walk and click the right-click menu by captions, raise mouse events
 * without real input, write solid-colour images and register a current product in AppCfg. The
 * static constructor runs once per test process and moves the current directory to a fresh
 * temporary folder. Test parallelization is disabled because the tests share the configuration,
 * the current directory, the cursor and the open forms.
 */
using HalconDotNet;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Sense.Algorithm.Chip.Tests
{
    /// <summary>A form with one FormSuperRender docked in it, as a host program joins it.</summary>
    public sealed class Host : IDisposable
    {
        /// <summary>
        /// Each Product call takes the next id, so the first gets id 1001 and material "M1001";
        /// every test's product, and its "&lt;id&gt;/Pos1" folder, differs within a run.
        /// </summary>
        private static int _nextId = 1000;
        public static readonly string WorkDir;

        public readonly Form Form;
        public readonly FormSuperRender Render;

        static Host()
        {
            // The control reads and stores model contours under the current folder: keep them out of the project.
            WorkDir = Path.Combine(Path.GetTempPath(), "SuperRenderTests");
            // Leftovers from an earlier run are removed, so stored contours cannot make a test
            // pass.
            if (Directory.Exists(WorkDir))
            {
                Directory.Delete(WorkDir, true);
            }
            Environment.CurrentDirectory = Directory.CreateDirectory(WorkDir).FullName;
        }

        public Host(int width, int height)
        {
            Render = new FormSuperRender { Dock = DockStyle.Fill };
            Form = new Form { ClientSize = new Size(width, height), StartPosition = FormStartPosition.Manual, Location = new Point(0, 0) };
            Form.Controls.Add(Render);
            Form.Show();
            // Lets the form handle its show and layout messages before a test reads the window
            // size or part.
            Application.DoEvents();
        }

        public HWindow Window => Render.HWin.HalconWindow;

        public double[] Part()
        {
            Window.GetPart(out double r1, out double c1, out double r2, out double c2);
            return new[] { r1, c1, r2, c2 };
        }

        /// <summary>The right-click menu's entry along the texts given.</summary>
        private ToolStripMenuItem MenuItem(string[] path)
        {
            ToolStripItemCollection items = Render.HWin.ContextMenuStrip.Items;
            ToolStripMenuItem item = null;
            foreach (string text in path)
            {
                // Each caption picks a menu item at the current level and the walk goes on into
                // its drop-down; Single fails on a missing or repeated caption.
                item = items.OfType<ToolStripMenuItem>().Single(i => i.Text == text);
                items = item.DropDownItems;
            }
            return item;
        }

        public void Click(params string[] path)
        {
            MenuItem(path).PerformClick();
        }

        public IEnumerable<string> MenuTexts(params string[] path)
        {
            return MenuItem(path).DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToList();
        }

        /// <summary>The mouse wheel over the window at (x, y), with the cursor there.</summary>
        public void Wheel(int x, int y, int delta)
        {
            // Both the cursor and the event arguments point at (x, y), so the zoom centre is the
            // same whichever of them the control reads.
            Cursor.Position = Render.HWin.PointToScreen(new Point(x, y));
            Raise(Render.HWin, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, x, y, delta));
        }

        public static void Raise(Control control, string onEvent, MouseEventArgs e)
        {
            // The On... methods are protected members of Control; invoking them by reflection
            // dispatches to the control's overrides and raises its handlers as real input would.
            typeof(Control).GetMethod(onEvent, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
        }

        public static HImage Image(int width, int height, Color color)
        {
            string path = Path.Combine(WorkDir, Guid.NewGuid() + ".png");
            using (Bitmap b = new Bitmap(width, height))
            {
                using (Graphics g = Graphics.FromImage(b))
                {
                    g.Clear(color);
                }
                b.Save(path);
            }
            // The stub HImage copies the bitmap it reads, so the saved file is not kept open.
            return new HImage(path);
        }

        /// <summary>A product with position 1: channel 1 regions A and B (not enabled), channel 2 regions C and D; made current.</summary>
        public static ProductInfo Product()
        {
            PosInfo pos = new PosInfo { Pos = 1 };
            pos.MulRegions.Add(new List<RegionInfo> { new RegionInfo { DefectName = "A" }, new RegionInfo { DefectName = "B", enabled = false } });
            pos.MulRegions.Add(new List<RegionInfo> { new RegionInfo { DefectName = "C" }, new RegionInfo { DefectName = "D" } });
            ProductInfo product = new ProductInfo { id = ++_nextId, materialID = "M" + _nextId };
            product.PosList.Add(pos);
            // Products pile up in the shared configuration across tests; setting setProductID
            // makes the new product the one the control works with.
            AppCfg.Cfg.Products.Add(product);
            AppCfg.Cfg.setProductID = product.id;
            return product;
        }

        public void Dispose()
        {
            // Disposing the form also disposes its child controls, the render among them.
            Form.Dispose();
        }
    }
}

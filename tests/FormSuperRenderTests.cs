/*
 * Hosts a FormSuperRender in a real form through Host and reads back the window's displayed part
 * as [row1, col1, row2, col2], together with the list of what the window was shown. The tests
 * cover fit, fill, wheel zoom and its limits, a zoom kept across a resize and overlays redrawn
 * after a zoom. They also cover the region menus built from the current product, a processing copy
 * handed out through ProcUp, space images and a dragged rectangle. Menu entries are reached by
 * their captions, top level first.
 */
using HalconDotNet;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Sense.Algorithm.Chip.Tests
{
    public class FormSuperRenderTests
    {
        [Theory]
        [InlineData(400, 200)]      // window wider than the image
        [InlineData(200, 400)]      // window taller than the image
        public void FitShowsTheWholeImageCentredAtItsAspectRatio(int width, int height)
        {
            using (Host host = new Host(width, height))
            {
                host.Render.SetHImage(Host.Image(100, 100, Color.Red), true);
                double[] p = host.Part();
                Size win = host.Render.HWin.WindowSize;
                // The part has the window's aspect, so the image is not stretched. For a 400 x 200
                // window and a 100 x 100 image, the part spans 100 rows by 200 columns, e.g. rows
                // 0..100 and columns -50..150.
                Assert.Equal((double)win.Width / win.Height, (p[3] - p[1]) / (p[2] - p[0]), 3);
                Assert.Equal(50, (p[1] + p[3]) / 2, 3);
                Assert.Equal(50, (p[0] + p[2]) / 2, 3);
                // The shorter span equals the image side, so the whole image shows, with margins
                // only along the window's longer side.
                Assert.Equal(100, Math.Min(p[3] - p[1], p[2] - p[0]), 3);

                host.Click("填充");
                host.Click("原比例");
                // Going through fill and back to fit gives exactly the first part, so fitting
                // carries nothing over from fill.
                Assert.Equal(p, host.Part());
            }
        }

        [Fact]
        public void ResizeKeepsTheZoomStep()
        {
            using (Host host = new Host(400, 300))
            {
                host.Render.SetHImage(Host.Image(200, 100, Color.Red), true);
                // One notch (delta 120) forward at the window centre, then a resize; DoEvents lets
                // the control handle the resize before the part is read.
                host.Wheel(200, 150, 120);
                host.Form.ClientSize = new Size(300, 300);
                Application.DoEvents();
                double[] zoomed = host.Part();
                host.Click("原比例");
                double[] fit = host.Part();
                // The zoomed part is 0.9 of the new window's fit in both axes, so the zoom step
                // survives the resize and is applied to the refitted part.
                Assert.Equal(0.9, (zoomed[3] - zoomed[1]) / (fit[3] - fit[1]), 3);
                Assert.Equal(0.9, (zoomed[2] - zoomed[0]) / (fit[2] - fit[0]), 3);
            }
        }

        [Fact]
        public void FillStretchesTheImageOverTheWindow()
        {
            using (Host host = new Host(300, 200))
            {
                host.Render.SetHImage(Host.Image(100, 50, Color.Red), true);
                host.Click("填充");
                // Fill maps the part onto the image's own bounds, rows 0..50 and columns 0..100,
                // whatever the window's aspect.
                Assert.Equal(new double[] { 0, 0, 50, 100 }, host.Part());
            }
        }

        [Fact]
        public void WheelZoomsAroundTheCursorAndStopsAtBothEnds()
        {
            using (Host host = new Host(400, 400))
            {
                host.Render.SetHImage(Host.Image(100, 100, Color.Red), true);
                double[] fit = host.Part();
                Size win = host.Render.HWin.WindowSize;
                // Image column under window x = 100: col1 plus the fraction 100 / width of the
                // column span; the row helper does the same for y = 300.
                Func<double[], double> colUnderCursor = p => p[1] + 100.0 / win.Width * (p[3] - p[1]);
                Func<double[], double> rowUnderCursor = p => p[0] + 300.0 / win.Height * (p[2] - p[0]);

                host.Wheel(100, 300, 120);
                double[] zoomedIn = host.Part();
                Assert.Equal(0.9 * (fit[3] - fit[1]), zoomedIn[3] - zoomedIn[1], 3);
                // One notch in shrinks the span to 0.9 and keeps the image point under the cursor
                // where it was.
                Assert.Equal(colUnderCursor(fit), colUnderCursor(zoomedIn), 3);
                Assert.Equal(rowUnderCursor(fit), rowUnderCursor(zoomedIn), 3);

                host.Wheel(100, 300, -120);
                double[] back = host.Part();
                // One notch back restores the fitted span, so zooming out undoes zooming in.
                Assert.Equal(fit[3] - fit[1], back[3] - back[1], 3);

                for (int i = 0; i < 20; i++)
                {
                    host.Wheel(200, 200, 120);
                }
                double[] first = host.Part();
                // Twenty notches in bring the span down to its lower limit, 1% of the fitted span;
                // one more notch leaves the part exactly as it was.
                Assert.Equal(0.01 * (fit[3] - fit[1]), first[3] - first[1], 3);
                host.Wheel(200, 200, 120);
                Assert.Equal(first, host.Part());

                for (int i = 0; i < 50; i++)
                {
                    host.Wheel(200, 200, -120);
                }
                double[] last = host.Part();
                // Fifty notches out reach the upper limit of ten times the fitted span, and a
                // further notch changes nothing.
                Assert.Equal(10 * (fit[3] - fit[1]), last[3] - last[1], 3);
                host.Wheel(200, 200, -120);
                Assert.Equal(last, host.Part());
            }
        }

        [Fact]
        public void OverlaysAreDrawnAgainAfterAZoomAndStopClearsThem()
        {
            using (Host host = new Host(300, 300))
            {
                FormSuperRender r = host.Render;
                r.SetHImage(Host.Image(100, 100, Color.Red), true);
                r.RectRegion = new HRegion(10.0, 10, 20, 20);
                ObjectItem item = new ObjectItem(new HRegion(30.0, 30, 40, 40), "green", "fill");
                r.LstGraphics.Add(item);
                r.TextList = new List<TextItem> { new TextItem(5, 6, "OK", "red") };
                r.DispObj(new HRegion(50.0, 50, 60, 60), false, false, true);
                r.DispXld(new HRegion(70.0, 70, 80, 80).GenContourRegionXld("border"), false, false, true);
                r.SetColor("blue");
                r.DispLine(1, 2, 3, 4);
                List<HShown> shown = host.Window.Shown;
                // Before any zoom the line shows as an entry with neither object nor text, ending
                // at column 4, in the colour set just before.
                Assert.Contains(shown, s => s.Object == null && s.Text == null && s.Column2 == 4 && s.Color == "blue");

                host.Wheel(150, 150, 120);
                // RectRegion comes back as a yellow outline along the pixel borders, so a region
                // starting at row and column 10 starts at 9.5, 9.5.
                Assert.Contains(shown, s => s.Object is HXLDCont c && c.Contours[0][0] == new PointF(9.5f, 9.5f) && s.Color == "yellow");
                Assert.Contains(shown, s => s.Object == item.Object && s.Color == "green" && s.Draw == "fill");
                Assert.Contains(shown, s => s.Text == "OK" && s.Row == 5 && s.Column == 6 && s.Color == "red");
                Assert.Contains(shown, s => s.Object is HRegion g && g.Rectangles.Single().Location == new PointF(50, 50));
                Assert.Contains(shown, s => s.Object is HXLDCont c && c.Contours[0][0] == new PointF(69.5f, 69.5f));
                // The line is not among what is drawn again after the zoom.
                Assert.DoesNotContain(shown, s => s.Object == null && s.Text == null);

                r.Stop();
                // Stop empties the window's shown list. DisposeObj clears RectRegion and leaves a
                // null slot in LstGraphics rather than removing the item.
                Assert.Empty(shown);
                r.DisposeObj();
                Assert.Null(r.RectRegion);
                Assert.Null(r.LstGraphics[0]);
            }
        }

        [Fact]
        public void RefreshRegionsBuildsTheRegionMenusAndAClickRedraws()
        {
            ProductInfo product = Host.Product();
            // Only region A's two defects are enabled, so the defect menu below can show both
            // marked and unmarked entries.
            product.GetPos(1).MulRegions[0][0].HeiDianDefect.enabled = true;
            product.GetPos(1).MulRegions[0][0].MeasureDefect.Enabled = true;
            using (Host host = new Host(300, 300))
            {
                host.Render.SetHImage(Host.Image(100, 100, Color.Red), true);
                host.Render.RefreshRegions();
                foreach (string menu in new[] { "显示检测区域(缩进前)", "显示检测区域(缩进后)", "显示预处理瑕疵", "处理检测区域" })
                {
                    Assert.Equal(new[] { "通道1", "通道2" }, host.MenuTexts(menu));
                }
                // Entries are "区域", the index and the DefectName; region B, which is disabled,
                // carries the "—未启用" suffix.
                Assert.Equal(new[] { "区域1A", "区域2—未启用" }, host.MenuTexts("显示检测区域(缩进前)", "通道1"));
                Assert.Equal(new[] { "区域1C", "区域2D" }, host.MenuTexts("显示检测区域(缩进后)", "通道2"));
                // Only the processing menu puts "所有区域" ahead of the regions.
                Assert.Equal(new[] { "所有区域", "区域1C", "区域2D" }, host.MenuTexts("处理检测区域", "通道2"));
                // After the two defects enabled above, 缺陷2 and 缺陷18-测量 have no suffix; the others
                // are marked -未启用.
                Assert.Equal(new[] { "缺陷2", "缺陷3-未启用", "缺陷15-少晶粒-未启用", "缺陷18-测量", "缺陷19-LD偏移-未启用" },
                    host.MenuTexts("显示预处理瑕疵", "通道1", "区域1A"));

                // Stop clears the shown list first, so the image found afterwards comes from the
                // click's redraw.
                host.Render.Stop();
                host.Click("显示检测区域(缩进后)", "通道2", "区域2D");
                Assert.Contains(host.Window.Shown, s => s.Object is HImage);
            }
        }

        [Fact]
        public void ProcessRegionHandsACopyWithOnlyTheChosenRegionsEnabled()
        {
            ProductInfo product = Host.Product();
            using (Host host = new Host(300, 300))
            {
                ProductInfo handed = null;
                host.Render.ProcUp += p => handed = p;
                host.Render.RefreshRegions();
                // Flattens the channels in order, giving the flags of A, B, C and D.
                Func<bool[]> enabled = () => handed.GetPos(1).MulRegions.SelectMany(c => c).Select(g => g.enabled).ToArray();

                host.Click("处理检测区域", "通道2", "区域2D");
                Assert.Equal(new[] { false, false, false, true }, enabled());

                // Everything in channel 1 is chosen, yet B, disabled in the product, stays false,
                // and channel 2 is all false.
                host.Click("处理检测区域", "通道1", "所有区域");
                Assert.Equal(new[] { true, false, false, false }, enabled());

                Assert.NotSame(product, handed);
                // ProcUp gets a copy; the product's own flags are unchanged.
                Assert.Equal(new[] { true, false, true, true }, product.GetPos(1).MulRegions.SelectMany(c => c).Select(g => g.enabled));
            }
        }

        [Fact]
        public void SpaceImagesShowTheChannelsImageAndBackTheSource()
        {
            Host.Product();
            using (Host host = new Host(300, 300))
            {
                HImage gray = Host.Image(100, 100, Color.Gray);
                host.Render.SpaceImages = new List<List<HImage>> { new List<HImage> { gray } };
                host.Render.SetHImage(Host.Image(100, 100, Color.Red), true);
                host.Render.RefreshRegions();

                host.Click("显示空间图片", "灰度");
                // Shown[0] is the first thing drawn in the redraw, which must be the gray space
                // image itself.
                Assert.Same(gray, host.Window.Shown[0].Object);
                host.Click("显示空间图片", "原图");
                // The red source image comes back when 原图 is chosen.
                Assert.Equal(Color.Red.ToArgb(), ((HImage)host.Window.Shown[0].Object).Bitmap.GetPixel(0, 0).ToArgb());
            }
        }

        [Fact]
        public void DrawRectangle1GivesTheDraggedRectangleInImageCoordinates()
        {
            using (Host host = new Host(201, 201))
            {
                host.Render.SetHImage(Host.Image(100, 100, Color.Red), true);
                host.Click("填充");      // part 0..100 over a 200 x 200 window
                HWindowControl win = host.Render.HWin;
                // DrawRectangle1 returns only after a mouse-up, so the two mouse events are posted
                // ahead of the call; they run once the message loop is pumped during its wait.
                host.Form.BeginInvoke((Action)(() =>
                {
                    Host.Raise(win, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 120, 160, 0));
                    Host.Raise(win, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 40, 20, 0));
                }));
                host.Render.DrawRectangle1(out double row1, out double col1, out double row2, out double col2);
                // At 2 window pixels per image pixel, the press at (120, 160) is column 60, row 80
                // and the release at (40, 20) is column 20, row 10; the result is ordered top-left
                // to bottom-right.
                Assert.Equal(new double[] { 10, 20, 80, 60 }, new[] { row1, col1, row2, col2 });
            }
        }
    }
}

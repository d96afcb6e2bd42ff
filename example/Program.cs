/*
 * Demo entry point: puts one product into the shared configuration and makes it the current
 * product. Its photo position 1 has two channels. It then shows a FormSuperRender in a 640×480
 * window. The first command-line argument is the main image; it is loaded when the form is first
 * shown and is followed by a region refresh. Any further arguments become one list of extra
 * images. The ProcUp handler reports which regions of position 1 are enabled.
 */
using HalconDotNet;
using Sense.Algorithm.Chip;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Example
{
    /// <summary>示例主程序：Example.exe 原图 灰度 红 绿 蓝 色调H 饱和度S 明度V</summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            // 主程序填写产品配置：拍照位1，两个通道
            PosInfo pos = new PosInfo { Pos = 1 };
            // The first inner list is channel 1; the disabled "-脏污" region stays in the
            // configuration but is left out by the handler below.
            pos.MulRegions.Add(new List<RegionInfo> { new RegionInfo { DefectName = "-崩边" }, new RegionInfo { DefectName = "-脏污", enabled = false } });
            pos.MulRegions.Add(new List<RegionInfo> { new RegionInfo { DefectName = "-划伤" } });
            ProductInfo product = new ProductInfo { id = 1001, materialID = "CHIP-01" };
            product.PosList.Add(pos);
            AppCfg.Cfg.Products.Add(product);
            AppCfg.Cfg.setProductID = product.id;

            FormSuperRender render = new FormSuperRender { Dock = DockStyle.Fill, IsSelectSmall = true };
            render.LstGraphics.Add(new ObjectItem(new HRegion(150.0, 200, 155, 205), "red"));
            render.TextList = new List<TextItem> { new TextItem(20, 20, "CHIP-01 OK", "green") };
            // Skip(1) leaves out the main image, so with a single argument this list is empty.
            render.SpaceImages = new List<List<HImage>> { args.Skip(1).Select(a => new HImage(a)).ToList() };
            render.ProcUp += prod =>
            {
                // Channel c and region j are numbered from 1, and disabled regions map to null and
                // are dropped before the join; for the product built above this gives "通道1 区域1,
                // 通道2 区域1".
                var kept = prod.GetPos(1).MulRegions.SelectMany((regions, c) => regions.Select((g, j) => g.enabled ? "通道" + (c + 1) + " 区域" + (j + 1) : null));
                AppUtil.ShowInfoBox("处理: " + string.Join(", ", kept.Where(k => k != null)));
            };

            Form form = new Form { Text = "FormSuperRender", ClientSize = new Size(640, 480) };
            form.Controls.Add(render);
            form.Shown += (s, e) =>
            {
                render.SetHImage(new HImage(args[0]), true);
                render.RefreshRegions();
            };
            Application.Run(form);
        }
    }
}

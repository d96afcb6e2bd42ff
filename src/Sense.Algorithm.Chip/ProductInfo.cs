/*
 * Configuration tree: a product holds photo positions, and each position holds one list of
 * inspection regions per channel. Each region carries switches for its defect checks and its
 * measurement. GetPos finds a position by its Pos number rather than its list index, returning
 * null if there is none and the first match on duplicates.
 */
using System.Collections.Generic;

namespace Sense.Algorithm.Chip
{
    /// <summary>产品配置</summary>
    public class ProductInfo
    {
        public int id;
        public string materialID;
        public List<PosInfo> PosList = new List<PosInfo>();

        /// <summary>第n个拍照位的配置，没有则为null</summary>
        public PosInfo GetPos(int n)
        {
            return PosList.Find(p => p.Pos == n);
        }
    }

    /// <summary>拍照位配置</summary>
    public class PosInfo
    {
        public int Pos;
        /// <summary>每个通道的检测区域</summary>
        public List<List<RegionInfo>> MulRegions = new List<List<RegionInfo>>();
        /// <summary>
        /// Counts the inner lists, so the two lists built by the demo give 2.
        /// </summary>
        public int ChannelCount => MulRegions.Count;
    }

    /// <summary>检测区域</summary>
    public class RegionInfo
    {
        /// <summary>
        /// Regions start enabled, while each DefectParam starts disabled.
        /// </summary>
        public bool enabled = true;
        public string DefectName;
        public DefectParam HeiDianDefect = new DefectParam();     // 黑点
        public DefectParam HeiXianDefect = new DefectParam();     // 黑线
        public DefectParam ChipErrorDefect = new DefectParam();   // 晶粒
        public DefectParam OffsetDefect = new DefectParam();      // LD偏移
        public MeasureParam MeasureDefect = new MeasureParam();   // 测量
    }

    public class DefectParam
    {
        public bool enabled;
    }

    public class MeasureParam
    {
        public bool Enabled;
    }
}

/*
 * Shared display options and callback signatures for the rendering control: how an image is
 * fitted, which kind of region is shown, and handlers that receive either a region or a product.
 */
using HalconDotNet;

namespace Sense.Algorithm.Chip
{
    /// <summary>图片显示模式</summary>
    public enum ShowImageType
    {
        OriginSizeRate,     // 原比例
        Fill                // 填充
    }

    /// <summary>图像上显示的区域类型</summary>
    public enum ShowRegionType
    {
        DefectRegion,       // 瑕疵区域
        TransRegion,        // 检测区域(缩进前)
        TransRegionEro,     // 检测区域(缩进后)
        PreDefectRegion,    // 预处理瑕疵
        Match,              // 匹配
        Coorderation        // 坐标
    }

    /// <summary>
    /// These five types have the same signature but are distinct delegate types, so an instance of
    /// one cannot be assigned to another without wrapping.
    /// </summary>
    public delegate void MagicMouseDown(HRegion region);
    public delegate void ReduceMouseDown(HRegion region);
    public delegate void SubMouseDown(HRegion region);
    public delegate void PaintMouseUp(HRegion region);
    public delegate void DrawManualUp(HRegion region);
    public delegate void ProcMouseUp(ProductInfo prod);
}

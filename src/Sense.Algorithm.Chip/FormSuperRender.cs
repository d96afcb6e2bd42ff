/*
 * Hosts a Halcon window inside a WinForms user control and shows an inspection image with zoom,
 * fitting and overlay drawing. The visible part of the image is kept as a rectangle in fractions
 * of the image width and height (_renderRect). The wheel handler and SetShowImageType change that
 * rectangle, and SetHImage turns it into pixel bounds through SetPart and redraws the image and
 * its overlays. RefreshRegions rebuilds the context menu from the current product's position
 * configuration. Its items store channel, region and defect indexes, switch the region display
 * mode and redraw, or pass a filtered product copy out through ProcUp. DisposeObj releases the
 * Halcon objects the control holds, apart from the displayed image itself.
 */
using HalconDotNet;
using Sense.Client.Proto;
using Sense.Socket.AOIClient;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Sense.Algorithm.Chip
{
    [ToolboxItem(true)]
    public partial class FormSuperRender : UserControl
    {
        public PaintEventHandler PaintEvent;
        public event MagicMouseDown MagicDown;     // 魔棒事件
        public event ReduceMouseDown ReduceDown;  //缩进事件
        public event SubMouseDown SubDown;          // 修复减去事件
        public event PaintMouseUp PaintUp;         // 修复区域上报事件
        public event DrawManualUp DrawUp;          // 手绘上报事件
        /// <summary>
        /// Raised by ItemProc_Click with a deep copy of the current product in which every region
        /// outside the chosen channel or region is disabled.
        /// </summary>
        public event ProcMouseUp ProcUp;        //处理指定区域事件
        /// <summary>
        /// Looked up again from the global configuration on every read, so each access inside the
        /// RefreshRegions loops queries AppCfg again. A change of setProductID takes effect on the
        /// next read, without any notice to this control.
        /// </summary>
        public ProductInfo CurrProduct => AppCfg.Cfg.GetProduct(AppCfg.Cfg.setProductID);
        /// <summary>
        /// 缩进半径
        /// </summary>
        public double ReduceRadius { get; set; } = 2;
        /// <summary>
        /// 修复区域半径
        /// </summary>
        public double PaintRadius { get; set; } = 2;

        public bool IsRect { get; set; } = false;

        #region 私有成员

        /// <summary>
        /// Index 18 of _scale_level holds 1f, so at this level the view rectangle is exactly the
        /// base rectangle set by SetShowImageType.
        /// </summary>
        private const int DEFAULT_SCALE_INDEX = 18;          // 当前缩放倍率
        /// <summary>
        /// Equals the 46 entries of _scale_level; the wheel handler keeps _scale_index within 0..45
        /// using this bound.
        /// </summary>
        private const int SCALE_MAX_COUNT = 46;

        /// <summary>
        /// Created in the constructor rather than the designer, parented to this control and
        /// stretched to the control's size in OnResize.
        /// </summary>
        private HalconDotNet.HWindowControl _hWin;           // Halcon控件
        /// <summary>
        /// Image last passed to SetHImage, stored by reference without cloning; DisposeObj does not
        /// release it. Zoom and menu handlers redraw whatever it currently points to.
        /// </summary>
        private HalconDotNet.HImage _hImage;                 // 做处理的图片
        /// <summary>
        /// Clone taken when SetHImage is called with isOImage; the colour-space item with tag 0
        /// shows it again. DisposeObj releases it.
        /// </summary>
        private HalconDotNet.HImage _oImage;                 // 图片源
        /// <summary>
        /// Clone taken when SetHImage is called with isSImage; DisposeObj releases it.
        /// </summary>
        private HalconDotNet.HImage _sImage;                 // 缩放图片源
        /// <summary>
        /// X and Y are the left and top, Width and Height the size, all as fractions of the image
        /// size. Values below 0 or above 1 leave blank margin around the image. SetHImage
        /// multiplies them by the image size to get the SetPart rows and columns.
        /// </summary>
        private System.Drawing.RectangleF _renderRect;       // 比例矩阵Rectangle
        /// <summary>
        /// View rectangle at zoom factor 1, as set by SetShowImageType. The zoom level scales its
        /// width and height to produce _renderRect.
        /// </summary>
        private System.Drawing.RectangleF _renderBaseRect;   // 缩放前的比例矩阵Rectangle
        private System.Drawing.PointF _oldPoint;             // 鼠标中件点击的原始坐标
        private System.Drawing.RectangleF _oldRect;          // 鼠标中件点击的原始比例矩阵
        /// <summary>
        /// Fit mode applied on the first display of an image. SetShowImageType also stores its type
        /// here when no image is loaded yet.
        /// </summary>
        private ShowImageType _defaultShowImageType;         // 初始化控件时的图片显示模式
        /// <summary>
        /// Written by the menu click handlers. In SetHImage, only the Match value changes what gets
        /// drawn, and only while isSelectSmall is true.
        /// </summary>
        private ShowRegionType _defaultShowRegionType;         // 初始化控件时图像显示的类型  检测区域或瑕疵区域显示
        /// <summary>
        /// Together with isShiftKey, it decides whether the DispObj overloads draw the paint region
        /// in yellow after their object.
        /// </summary>
        private bool _IsPaint { get; set; } = false;          // 是否修复
        /// <summary>
        /// Starts as an empty region. SetHImage draws its border in yellow only while its area is
        /// above zero.
        /// </summary>
        private HalconDotNet.HRegion rectRegion;
        /// <summary>
        /// Copy kept by DispObj when isStay is true. SetHImage draws it again after every
        /// redisplay, and the next DispObj or DispXld call that clears the window releases it.
        /// </summary>
        private HalconDotNet.HRegion tempRegion;
        /// <summary>
        /// Contour copy kept by DispXld when isStay is true. Like tempRegion, SetHImage redraws it
        /// on every redisplay.
        /// </summary>
        private HalconDotNet.HXLDCont tempXLD;
        private HalconDotNet.HRegion paintRegion;
        /// <summary>
        /// Region the DispObj overloads draw in yellow while Shift is held and _IsPaint is set;
        /// DisposeObj releases it.
        /// </summary>
        private HalconDotNet.HRegion paint = null;           // 手绘的修复区域
        /// <summary>
        /// SetHImage draws these regions when isSelectSmall is false. DisposeObj releases each
        /// entry and then sets the list to null, after which SetHImage's null check skips them.
        /// </summary>
        private List<HRegion> RoughRegion = new List<HRegion>();//中high low 检测到的区域
        private bool isCamCfg;                               // 是否相机检测参数设置
        private bool isMagic;                                // 是否使用魔棒
        private bool isSelectSmall;                          // 是否高亮选中的参数
        private int magicSize;                               // 魔棒大小
        /// <summary>
        /// Zoom factors, indexed by _scale_index. They step by 0.01 up to 0.09, by 0.1 from 0.1 up
        /// to 3.0, then by 1 from 4 to 10.
        /// </summary>
        private float[] _scale_level = {0.01f, 0.02f, 0.03f, 0.04f, 0.05f, 0.06f, 0.07f, 0.08f, 0.09f, 0.1f,
                                     0.2f, 0.3f, 0.4f, 0.5f, 0.6f, 0.7f, 0.8f, 0.9f, 1f, 1.1f, 1.2f, 1.3f, 1.4f, 1.5f,
                                     1.6f, 1.7f, 1.8f, 1.9f, 2.0f, 2.1f, 2.2f, 2.3f, 2.4f, 2.5f, 2.6f, 2.7f, 2.8f, 2.9f, 3.0f,
                                    4f, 5f, 6f, 7f, 8f, 9f, 10f};          // 比例系数
        /// <summary>
        /// A larger index gives a larger view rectangle, so more of the image fits in the window
        /// and the image appears smaller.
        /// </summary>
        private int _scale_index = DEFAULT_SCALE_INDEX;      // 当前缩放倍率                              

        /// <summary>
        /// SetHImage(HImage) draws each non-null item with its own colour and draw mode.
        /// SetHImage() with no argument replaces the list with null. DisposeObj releases each
        /// item's object and nulls the entries but keeps the list and its length.
        /// </summary>
        private List<ObjectItem> _lstGraphics = new List<ObjectItem>();
        public List<ObjectItem> LstGraphics { get => _lstGraphics; set => _lstGraphics = value; }
        /// <summary>
        /// Set by _hWin_KeyDown; any key release clears it together with isShiftKey.
        /// </summary>
        private bool isKeyCtrl = false;
        private bool isShiftKey = false;
        private double grayValue;                            // 光照度灰度值、对比度灰度值
        /// <summary>
        /// Starts at 20, set in the constructor; exposed through ROIGraySize.
        /// </summary>
        private double _ROIGraySize;                         // ROI灰度值范围

        /// <summary>
        /// Cleared when the mouse leaves the Halcon window.
        /// </summary>
        private bool _isMove = false;

        public double ROIGraySize
        {
            get => _ROIGraySize;
            set => _ROIGraySize = value;
        }
        private bool _moveDraw = false;

        private bool mousePressed = false;
        /// <summary>
        /// True until an image is displayed for the first time. SetHImage then applies
        /// _defaultShowImageType instead of the stored view rectangle. Setting IsFirst back to true
        /// makes the next image fit again.
        /// </summary>
        private bool _isFirst = true;

        public bool IsMagic { get => isMagic; set => isMagic = value; }
        public int MagicSize { get => magicSize; set => magicSize = value; }
        public bool IsSelectSmall { get => isSelectSmall; set => isSelectSmall = value; }

        /// <summary>控件窗口</summary>
        public HWindowControl HWin { get => _hWin; set => _hWin = value; }

        /// <summary>
        /// One-based region number parsed from the clicked menu item's name.
        /// </summary>
        private int regionTransID = 0;
        /// <summary>
        /// Zero-based channel index read from the clicked menu item's Tag.
        /// </summary>
        private int regionChannelID = 0;
        /// <summary>
        /// Zero-based defect index 0..4, read from the last part of a pre-defect menu item name.
        /// </summary>
        private int regionDefectID = 0;
        /// <summary>
        /// SpaceItem_Click reads it as [imgChannel - 1][tag - 1]. Each channel's inner list
        /// therefore needs seven images to serve tags 1 to 7.
        /// </summary>
        private List<List<HImage>> spaceImages;
        public List<List<HImage>> SpaceImages { get => spaceImages; set => spaceImages = value; }

        /// <summary>选中范围</summary>
        public HRegion RectRegion { get => rectRegion; set => rectRegion = value; }
        /// <summary>是否是相机参数设置</summary>
        public bool IsCamCfg { get => isCamCfg; set => isCamCfg = value; }
        /// <summary>灰度值</summary>
        public double GrayValue { get => grayValue; set => grayValue = value; }
        /// <summary>能否移动</summary>
        public bool CanMove { get; set; }
        /// <summary>能否滚轮</summary>
        public bool CanWheel { get; set; }
        /// <summary>能否绘制</summary>
        public bool CanPaint { get; set; }

        public ShowRegionType DefaultShowRegionType { get => _defaultShowRegionType; set => _defaultShowRegionType = value; }

        /// <summary>在Halcon窗口上显示的内容</summary>
        public List<TextItem> TextList { get; set; }

        private bool showResult=false;
        public bool ShowResult { get => showResult; set => showResult = value; }
        /// <summary>是否需要恢复</summary>
        public bool NeedRestore { get; set; }

        /// <summary>显示模式</summary>
        public ShowImageType ShowImageType { get; set; }

        /// <summary>是否在缩进</summary>
        public bool IsReducing { get; set; }

        /// <summary>是否在修复或修复减去</summary>
        public bool IsSubbing { get; set; }

        /// <summary>是否展示缩进区域</summary>
        public bool CanReduce { get; set; }

        /// <summary>是否展示修复区域</summary>
        public bool CanSub { get; set; }

        /// <summary>是否在绘制</summary>
        public bool IsDrawing { get; set; }

        public bool IsFirst { get => _isFirst; set => _isFirst = value; }

        /// <summary>
        /// One-based channel number. It picks the SpaceImages and ModelContours entries, so channel
        /// 1 reads index 0.
        /// </summary>
        public int imgChannel { get;  set; } = 1;

        /// <summary>
        /// Relative folder "&lt;product id&gt;/Pos&lt;CurPos&gt;/", rebuilt on every
        /// RefreshModelContour call.
        /// </summary>
        private string modelPath = "";
        /// <summary>
        /// One entry per channel of the current position; an entry is null where the contour file
        /// could be neither read nor downloaded. Stays unassigned until RefreshModelContour finds a
        /// product.
        /// </summary>
        private List<HXLDCont> ModelContours;

        

        /// <summary>
        /// Position number passed to CurrProduct.GetPos; it starts at 1.
        /// </summary>
        private int curPos = 1;

        public int CurPos { get => curPos; set => curPos = value; }
        public bool MoveDraw { get => _moveDraw; set => _moveDraw = value; }
        #endregion



        /// <summary>
        /// Tag of the last colour-space menu item chosen. Tag 0 is the original image; 1 to 7
        /// select SpaceImages entries in the menu order gray, red, green, blue, H, S, V.
        /// </summary>
        private int _imgSpace = 0;//0：原图  1：灰度图

        private void _hWin_MouseLeave(object sender, EventArgs e)
        {
            _isMove = false;
        }
        private void _hWin_HMouseUp(object sender, HMouseEventArgs e)
        {

        }
        private void _hWin_HMouseMove(object sender, HMouseEventArgs e)
        {

        }
        /// <summary>
        /// Removes the mouse handlers the constructor attached to _hWin.
        /// </summary>
        ~FormSuperRender()
        {
            _hWin.Refresh();
            _hWin.HMouseDown -= _hWin_HMouseDown;
            _hWin.HMouseWheel -= HWindowControl_HMouseWheel;
            _hWin.HMouseMove -= _hWin_HMouseMove;
            _hWin.HMouseUp -= _hWin_HMouseUp;
            _hWin.MouseLeave -= _hWin_MouseLeave;
        }
        /// <summary>
        /// Fills ModelContours with one contour per channel of the current position. When
        /// CurrProduct is null it does nothing and keeps the previous list.
        /// </summary>
        public void RefreshModelContour()
        {

            if (CurrProduct != null)
            {
                // A relative path, so it resolves against the process working directory. Example:
                // product id 7 at CurPos 2 gives "7/Pos2/".
                modelPath = CurrProduct.id.ToString() + "/Pos" + CurPos.ToString() + "/";
                ModelContours = new List<HXLDCont>();
                // The file path does not depend on i, so every channel entry is read from the same
                // file.
                for (int i = 0; i < CurrProduct.GetPos(curPos).ChannelCount; i++)
                {
                    HXLDCont cont = null;
                    string blobName = "model_contour.hobj";
                    // A local copy is tried first. Only when it is missing is the platform
                    // queried.
                    if (System.IO.File.Exists(modelPath + blobName))
                    {
                        cont = new HXLDCont();
                        cont.ReadObject(modelPath + blobName);
                    }
                    else
                    {
                        // Looks up the blob by the product's materialID. A successful, non-empty
                        // reply is written to the local path, so later calls read the file
                        // instead.
                        var rd = PlatformSocketHandler.GetBlobConfigByName(PlatformSocketClient.Instance, CurrProduct.materialID, blobName,"");
                        if (rd.IsSuccess && rd.Datas.Count > 0 && rd.Datas[0].Content.Length > 0)
                        {
                            AppCfg.ByteToFile(modelPath + blobName, rd.Datas[0].Content.ToArray());
                            cont = new HXLDCont();
                            cont.ReadObject(modelPath + blobName);
                        }
                        
                    }
                    // A null is added when no contour was obtained. This keeps index channel - 1
                    // aligned for the lookups in SetHImage.
                    ModelContours.Add(cont);
                }
            }
        }

        /// <summary>
        /// Releases the Halcon objects held by the control and nulls the fields. After this,
        /// SetHImage skips rectRegion and RoughRegion through its null checks and skips each nulled
        /// _lstGraphics entry.
        /// </summary>
        public void DisposeObj()
        {
            if (paint != null)
            {
                paint.Dispose();
                paint = null;
            }
            if (_oImage != null)
            {
                _oImage.Dispose();
                _oImage = null;
            }
            if (_sImage != null)
            {
                _sImage.Dispose();
                _sImage = null;
            }
            // Entries are set to null rather than removed, so the list keeps its count and only
            // its contents are released.
            if (_lstGraphics != null && _lstGraphics.Count > 0)
            {
                for (var i = 0; i < _lstGraphics.Count; i++)
                {
                    if (_lstGraphics[i] != null)
                    {
                        if (_lstGraphics[i].Object != null)
                        {
                            _lstGraphics[i].Object.Dispose();
                            _lstGraphics[i].Object = null;
                        }
                        _lstGraphics[i] = null;
                    }
                }
            }

            if (rectRegion != null)
            {
                rectRegion.Dispose();
                rectRegion = null;
            }
            if (tempRegion != null)
            {
                tempRegion.Dispose();
                tempRegion = null;
            }
            if (tempXLD != null)
            {
                tempXLD.Dispose();
                tempXLD = null;
            }
            if (RoughRegion != null && RoughRegion.Count > 0)
            {
                for (int i = 0; i < RoughRegion.Count; i++)
                {
                    RoughRegion[i]?.Dispose();
                }
                RoughRegion.Clear();
                // The list itself becomes null, so a second DisposeObj call, or a later SetHImage,
                // passes over it through the null checks.
                RoughRegion = null;
            }
        }
        public FormSuperRender()
        {
            isKeyCtrl = false;
            isShiftKey = false;
            // Must run before the lines below, because it creates contextMenuStrip1, which is then
            // attached to _hWin.
            InitializeComponent();

            // The window starts with no useful size; OnResize sets its bounds to fill the control.
            _hWin = new HWindowControl();
            _hWin.Parent = this;
            _hWin.HMouseDown += _hWin_HMouseDown;
            _hWin.HMouseWheel += HWindowControl_HMouseWheel;
            _hWin.HMouseMove += _hWin_HMouseMove;
            _hWin.HMouseUp += _hWin_HMouseUp;
            _hWin.MouseLeave += _hWin_MouseLeave;
            _hWin.ContextMenuStrip = contextMenuStrip1;
            // Default drawing: regions as outlines, and several objects drawn in one call get
            // cycling colours.
            _hWin.HalconWindow.SetDraw("margin");
            _hWin.HalconWindow.SetColored(12);
            _hWin.KeyDown += _hWin_KeyDown;
            _hWin.KeyUp += _hWin_KeyUp;
            isCamCfg = false;
            isMagic = false;//魔术棒
            magicSize = 0;
            // An empty region has area 0, so SetHImage draws no yellow selection border until a
            // caller assigns a non-empty region.
            rectRegion = new HRegion();
            rectRegion.GenEmptyRegion();
            grayValue = 0;
            // A unit rectangle means the whole image. SetShowImageType replaces both rectangles
            // once an image is shown.
            _renderRect = new System.Drawing.RectangleF(0, 0, 1, 1);
            _renderBaseRect = new System.Drawing.RectangleF(0, 0, 1, 1);
            CanMove = true;
            CanWheel = true;
            ShowImageType = ShowImageType.OriginSizeRate;
            NeedRestore = false;
            _defaultShowImageType = ShowImageType.OriginSizeRate;
            _ROIGraySize = 20;
            _defaultShowRegionType = ShowRegionType.DefectRegion;
            IsReducing = false;
            IsSubbing = false;
            regionTransID = 0;
            regionChannelID = 0;
            regionDefectID = 0;
            CanPaint = false;
            RoughRegion.Clear();
            // Loads model contours for the product and position current at construction; without a
            // configured product it leaves ModelContours unassigned.
            RefreshModelContour();
        }

        private void _hWin_KeyUp(object sender, KeyEventArgs e)
        {
            // Any key release clears both modifier flags, even if the other modifier is still
            // held.
            isKeyCtrl = false;
            isShiftKey = false;
            CanMove = true;
        }

        private void _hWin_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.ControlKey)
            {
                isKeyCtrl = true;
            }
            else if (e.KeyCode == Keys.ShiftKey)
            {
                // Holding Shift turns off moving and sets isShiftKey, which lets the DispObj
                // overloads draw the paint region.
                CanMove = false;
                isShiftKey = true;
            }
        }

        private void _hWin_HMouseDown(object sender, HMouseEventArgs e)
        {
        }

        /// <summary>
        /// 控件滚轮事件，放大缩小图形
        /// </summary>
        private void HWindowControl_HMouseWheel(object sender, HMouseEventArgs e)
        {
            // Zooms around the mouse cursor by moving one step through _scale_level. It works only
            // when an initialized image is shown and CanWheel is set.
            if (_hImage != null && _hImage.IsInitialized() && CanWheel)
            {
                try
                {
                    int width = _hWin.WindowSize.Width;
                    int height = _hWin.WindowSize.Height;
                    // The cursor position is read from Control.MousePosition and converted to
                    // client coordinates; the event's own coordinates are not used.
                    System.Drawing.Point v = Control.MousePosition;

                    System.Drawing.Point mousePos = _hWin.PointToClient(v);

                    //重新计算中心点
                    double mRows = mousePos.Y;
                    double mCols = mousePos.X;

                    // Fractions of the window width and height at which the cursor sits, used to
                    // keep the image point under the cursor fixed.
                    double propH = mCols / width;
                    double propV = mRows / height;

                    // A negative Delta, the wheel turned toward the user, raises the index to a
                    // larger factor and a larger view rectangle, so the image shrinks on screen.
                    if (e.Delta < 0)
                        _scale_index++;
                    else
                        _scale_index--;

                    // At either end of the table, the index is pinned and the method returns
                    // without redrawing.
                    if (_scale_index < 0)
                    {
                        _scale_index = 0;
                        return;
                    }
                    else if (_scale_index >= SCALE_MAX_COUNT)
                    {
                        _scale_index = SCALE_MAX_COUNT - 1;
                        return;
                    }
                    // Example: base width 1, index 18 to 19, cursor at 25% of the width with X =
                    // 0. The width goes from 1 to 1.1, width_space is -0.1 and X becomes -0.025.
                    // The cursor then still maps to -0.025 + 0.25 * 1.1 = 0.25, the same image
                    // fraction as before.
                    var old_W = _renderRect.Width;
                    var old_H = _renderRect.Height;

                    _renderRect.Width = _renderBaseRect.Width * _scale_level[_scale_index];
                    _renderRect.Height = _renderBaseRect.Height * _scale_level[_scale_index];

                    float width_space = old_W - _renderRect.Width;
                    float height_space = old_H - _renderRect.Height;
                    double x_space_wid = width_space * propH;
                    double y_space_wid = height_space * propV;
                    _renderRect.X += (float)x_space_wid;
                    _renderRect.Y += (float)y_space_wid;

                    // Redraws through SetHImage, which converts the new rectangle to pixel bounds
                    // with SetPart.
                    SetHImage(_hImage);
                }
                catch (HalconException ex)
                {
                    // Only Halcon exceptions are caught and logged; any other exception propagates
                    // to the event caller.
                    Console.WriteLine(ex);
                }
            }
        }

        public void SetColor(string sColor)
        {
            HWin.HalconWindow.SetColor(sColor);
        }

        /// <summary>
        /// Draws a contour over the current view. With bClear, it clears the window, redraws
        /// _hImage and drops any kept tempRegion and tempXLD first. With isStay, a copy becomes
        /// tempXLD so SetHImage redraws it later. Here isFill only selects line width 3 instead of
        /// 1, and that width stays set for later drawing. Any exception is logged.
        /// </summary>
        public void DispXld(HXLDCont ObjXld, bool bClear = true, bool isFill = false,bool isStay=false)
        {
            try
            {
                if (bClear)
                {
                    _hWin.HalconWindow.ClearWindow();
                    if (_hImage != null)
                    {
                        _hWin.HalconWindow.DispObj(_hImage);
                    }
                    if (tempRegion != null)
                    {
                        tempRegion.Dispose();
                        tempRegion = null;
                    }
                    if (tempXLD != null)
                    {
                        tempXLD.Dispose();
                    }
                }
                if (isStay)
                {
                    this.tempXLD = ObjXld.CopyObj(1, -1);
                }
                if (isFill)
                {
                    _hWin.HalconWindow.SetLineWidth(3);
                }
                else
                {
                    _hWin.HalconWindow.SetLineWidth(1);
                }
                _hWin.HalconWindow.DispObj(ObjXld);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
        }


        /// <summary>
        /// Draws a region over the current view. With isFill it switches the window to filled
        /// drawing, otherwise to outlines, and that mode stays set for later drawing. With isStay,
        /// a clone becomes tempRegion so SetHImage redraws it after zooming. Any exception is
        /// silently ignored.
        /// </summary>
        public void DispObj(HRegion ObjVal, bool bClear = true, bool isFill = false, bool isStay = false)
        {
            try
            {

                if (bClear)
                {
                    _hWin.HalconWindow.ClearWindow();
                    if (_hImage != null)
                    {
                        _hWin.HalconWindow.DispObj(_hImage);
                    }
                    if (tempRegion != null)
                    {
                        tempRegion.Dispose();
                        tempRegion = null;
                    }
                    if (tempXLD != null)
                    {
                        tempXLD.Dispose();
                    }
                }

                if (isFill)
                {
                    _hWin.HalconWindow.SetDraw("fill");
                }
                else
                {
                    _hWin.HalconWindow.SetDraw("margin");
                }

                if (isStay)
                {
                    tempRegion = ObjVal.Clone();
                }
                _hWin.HalconWindow.DispObj(ObjVal);

                if (isShiftKey && _IsPaint)
                {
                    _hWin.HalconWindow.SetColor("yellow");
                    _hWin.HalconWindow.DispObj(paint);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Same steps as the HRegion overload, for any Halcon object. With isStay, the object is
        /// wrapped as a new HRegion and stored as tempRegion. Exceptions are silently ignored.
        /// </summary>
        public void DispObj(HObject ObjVal, bool bClear = true, bool isFill = false, bool isStay = false)
        {
            try
            {

                if (bClear)
                {
                    _hWin.HalconWindow.ClearWindow();
                    if (_hImage != null)
                    {
                        _hWin.HalconWindow.DispObj(_hImage);
                    }
                    if (tempRegion != null)
                    {
                        tempRegion.Dispose();
                        tempRegion = null;
                    }
                    if (tempXLD != null)
                    {
                        tempXLD.Dispose();
                    }
                }

                if (isFill)
                {
                    _hWin.HalconWindow.SetDraw("fill");
                }
                else
                {
                    _hWin.HalconWindow.SetDraw("margin");
                }

                if (isStay)
                {
                    tempRegion = new HRegion(ObjVal);
                }
                _hWin.HalconWindow.DispObj(ObjVal);

                if (isShiftKey && _IsPaint)
                {
                    _hWin.HalconWindow.SetColor("yellow");
                    _hWin.HalconWindow.DispObj(paint);
                }
            }
            catch (Exception)
            {

            }
        }

        public void DispLine(double row1, double col1, double row2, double col2)
        {
            _hWin.HalconWindow.DispLine(row1, col1, row2, col2);
        }

        public void Stop()
        {
            // Clears the Halcon window without touching the stored image, so the next redraw shows
            // it again.
            _hWin.HalconWindow.ClearWindow();
            _hWin.Refresh();
        }
        /// <summary>
        /// Rebuilds the region, processing, pre-defect and colour-space submenus from
        /// CurrProduct.GetPos(curPos). Item names encode indexes as
        /// "item_&lt;channel&gt;_&lt;region&gt;" or "proc_&lt;channel&gt;_&lt;region&gt;", with the
        /// channel zero-based and the region one-based. The click handlers split the name on '_' to
        /// read them back, and the Tag holds the channel. It returns early, leaving the menus
        /// unchanged, when there is no product or position.
        /// </summary>
        public void RefreshRegions()
        {
            if (CurrProduct == null || CurrProduct.GetPos(curPos) == null)
            {
                return;
            }
            timer1.Enabled = true;
            menTransRegion.DropDownItems.Clear();
            menTransRegionEro.DropDownItems.Clear();
            menProcRegion.DropDownItems.Clear();
            menPreFlaws.DropDownItems.Clear();

            #region 检测区域
            //检测区域
            for (int i = 0; i < CurrProduct.GetPos(curPos).ChannelCount; i++)
            {
                // Three separate header items per channel are needed because a ToolStripItem can
                // belong to only one drop-down at a time.
                var t = new System.Windows.Forms.ToolStripMenuItem();
                t.Name = "itemchannel" + i;
                t.Size = new System.Drawing.Size(180, 22);
                t.Text = "通道" + (i + 1);
                var t1 = new System.Windows.Forms.ToolStripMenuItem();
                t1.Name = "itemchannel" + i;
                t1.Size = new System.Drawing.Size(180, 22);
                t1.Text = "通道" + (i + 1);

                var t2 = new System.Windows.Forms.ToolStripMenuItem();
                t2.Name = "itemchannel" + i;
                t2.Size = new System.Drawing.Size(180, 22);
                t2.Text = "通道" + (i + 1);
                // MulRegions[i] must exist for each i below ChannelCount; these arrays are sized
                // from its count.
                var tAll = new System.Windows.Forms.ToolStripMenuItem[CurrProduct.GetPos(curPos).MulRegions[i].Count];
                var tAllChannel = new System.Windows.Forms.ToolStripMenuItem[CurrProduct.GetPos(curPos).MulRegions[i].Count];
                // One slot larger than the region count: slot 0 holds the "all regions" item named
                // "proc_<i>_0", whose index 0 ItemProc_Click handles as the whole channel.
                var tAllChannelProc = new System.Windows.Forms.ToolStripMenuItem[CurrProduct.GetPos(curPos).MulRegions[i].Count + 1];
                var itemProc = new System.Windows.Forms.ToolStripMenuItem();
                itemProc.Name = "proc_" + i + "_0";
                itemProc.Text = "所有区域";
                itemProc.Tag = i;
                itemProc.Size = new System.Drawing.Size(180, 22);
                itemProc.Click += ItemProc_Click;
                tAllChannelProc[0] = itemProc;
                for (int j = 0; j < CurrProduct.GetPos(curPos).MulRegions[i].Count; j++)
                {
                    var tx = new System.Windows.Forms.ToolStripMenuItem();
                    tx.Name = "item_" + i + "_" + (j + 1);
                    tx.Text = "区域" + (j + 1);
                    tx.Tag = i;
                    // Disabled regions get a suffix; enabled ones get their defect name appended.
                    // The same rule is repeated for the three item kinds.
                    if (CurrProduct.GetPos(curPos).MulRegions[i][j].enabled == false)
                    {
                        tx.Text += "—未启用";
                    }
                    else
                    {
                        tx.Text += CurrProduct.GetPos(curPos).MulRegions[i][j].DefectName;
                    }
                    tx.Size = new System.Drawing.Size(180, 22);
                    tx.Click += ItemAll_Click;
                    tx.MouseEnter += ItemAll_MouseEnter;
                    tx.MouseLeave += ItemAll_MouseLeave;
                    tx.MouseMove += ItemAll_MouseMove;
                    // The before-erosion and after-erosion items share names and hover handlers.
                    // Only their click handlers differ: TransRegion versus TransRegionEro.
                    tAll[j] = tx;

                    var tx1 = new System.Windows.Forms.ToolStripMenuItem();
                    tx1.Name = "item_" + i + "_" + (j + 1);
                    tx1.Text = "区域" + (j + 1);
                    tx1.Tag = i;
                    if (CurrProduct.GetPos(curPos).MulRegions[i][j].enabled == false)
                    {
                        tx1.Text += "—未启用";
                    }
                    else
                    {
                        tx1.Text += CurrProduct.GetPos(curPos).MulRegions[i][j].DefectName;
                    }
                    tx1.Size = new System.Drawing.Size(180, 22);
                    tx1.Click += ItemEroAll_Click;
                    tx1.MouseEnter += ItemAll_MouseEnter;
                    tx1.MouseLeave += ItemAll_MouseLeave;
                    tx1.MouseMove += ItemAll_MouseMove;
                    tAllChannel[j] = tx1;

                    var tx2 = new System.Windows.Forms.ToolStripMenuItem();
                    tx2.Name = "proc_" + i + "_" + (j + 1);
                    tx2.Text = "区域" + (j + 1);
                    tx2.Tag = i;
                    tx2.Size = new System.Drawing.Size(180, 22);
                    tx2.Click += ItemProc_Click;
                    if (CurrProduct.GetPos(curPos).MulRegions[i][j].enabled == false)
                    {
                        tx2.Text += "—未启用";
                    }
                    else
                    {
                        tx2.Text += CurrProduct.GetPos(curPos).MulRegions[i][j].DefectName;
                    }
                    tAllChannelProc[j + 1] = tx2;
                }
                t.DropDownItems.AddRange(tAll);
                menTransRegion.DropDownItems.Add(t);
                t1.DropDownItems.AddRange(tAllChannel);
                menTransRegionEro.DropDownItems.Add(t1);
                t2.DropDownItems.AddRange(tAllChannelProc);
                menProcRegion.DropDownItems.Add(t2);
            }
            #endregion


            #region 预处理瑕疵

            //预处理瑕疵
            for (int i = 0; i < CurrProduct.GetPos(curPos).ChannelCount; i++)
            {
                var t = new System.Windows.Forms.ToolStripMenuItem();
                t.Name = "itemchannelflaw" + i;
                t.Size = new System.Drawing.Size(180, 22);
                t.Text = "通道" + (i + 1);
                var tAll = new System.Windows.Forms.ToolStripMenuItem[CurrProduct.GetPos(curPos).MulRegions[i].Count];
                for (int j = 0; j < CurrProduct.GetPos(curPos).MulRegions[i].Count; j++)
                {
                    var tx = new System.Windows.Forms.ToolStripMenuItem();
                    tx.Name = "item_" + i + "_" + (j + 1);
                    tx.Text = "区域" + (j + 1);
                    tx.Tag = i;
                    if (CurrProduct.GetPos(curPos).MulRegions[i][j].enabled == false)
                    {
                        tx.Text += "—未启用";
                    }
                    else
                    {
                        tx.Text += CurrProduct.GetPos(curPos).MulRegions[i][j].DefectName;
                    }
                    tx.Size = new System.Drawing.Size(180, 22);

                    // Five defect sub-items per region, m = 0..4, named "item_<i>_<j+1>_<m>".
                    // ItemFlaw_Click reads parts 2 and 3 of that name. For m = 0 and 1 the text
                    // number is m + 2.
                    for (int m = 0; m < 5; m++)
                    {
                        var tz = new System.Windows.Forms.ToolStripMenuItem();
                        tz.Name = "item_" + i + "_" + (j + 1) + "_" + m;
                        tz.Tag = i;
                        tz.Size = new System.Drawing.Size(180, 22);
                        if (m == 0) //黑点
                        {
                            tz.Text = "缺陷" + (m + 2);
                            if (CurrProduct.GetPos(curPos).MulRegions[i][j].HeiDianDefect.enabled == false)
                            {
                                tz.Text += "-未启用";
                            }
                        }
                        else if (m == 1) //黑线
                        {
                            tz.Text = "缺陷" + (m + 2);
                            if (CurrProduct.GetPos(curPos).MulRegions[i][j].HeiXianDefect.enabled == false)
                            {
                                tz.Text += "-未启用";
                            }
                        }
                        else if (m == 2) //晶粒
                        {
                            tz.Text = "缺陷15-少晶粒";
                            if (CurrProduct.GetPos(curPos).MulRegions[i][j].ChipErrorDefect.enabled == false)
                            {
                                tz.Text += "-未启用";
                            }
                        }
                        else if (m == 3) //测量
                        {
                            tz.Text = "缺陷18-测量";
                            if (CurrProduct.GetPos(curPos).MulRegions[i][j].MeasureDefect.Enabled == false)
                            {
                                tz.Text += "-未启用";
                            }
                        }
                        else if (m == 4) //LD偏移
                        {
                            tz.Text = "缺陷19-LD偏移";
                            if (CurrProduct.GetPos(curPos).MulRegions[i][j].OffsetDefect.enabled == false)
                            {
                                tz.Text += "-未启用";
                            }
                        }
                        // Each defect item gets a "-未启用" suffix when the matching defect setting
                        // on the region is disabled.
                        tz.Click += ItemFlaw_Click;
                        tx.DropDownItems.Add(tz);
                    }

                    tAll[j] = tx;
                }
                t.DropDownItems.AddRange(tAll);
                menPreFlaws.DropDownItems.Add(t);
            }
            #endregion
            #region spaceImage

            // The colour-space list is fixed at eight entries. It is rebuilt with the other menus
            // but depends only on SpaceImages at click time.
            menSpaceImage.DropDownItems.Clear();
            System.Windows.Forms.ToolStripMenuItem[] tMenuItem = new System.Windows.Forms.ToolStripMenuItem[]
            {
                new System.Windows.Forms.ToolStripMenuItem()
                {
                    Name="space0",
                    Text="原图",
                    Size=new System.Drawing.Size(180,22),
                    Tag=0,
                },
                new System.Windows.Forms.ToolStripMenuItem()
                {
                    Name="space1",
                    Text="灰度",
                    Size=new System.Drawing.Size(180,22),
                    Tag=1,
                },
                 new System.Windows.Forms.ToolStripMenuItem()
                {
                    Name="space2",
                    Text="红",
                    Size=new System.Drawing.Size(180,22),
                    Tag=2,
                },
                  new System.Windows.Forms.ToolStripMenuItem()
                {
                    Name="space3",
                    Text="绿",
                    Size=new System.Drawing.Size(180,22),
                    Tag=3,
                },
                   new System.Windows.Forms.ToolStripMenuItem()
                {
                    Name="space4",
                    Text="蓝",
                    Size=new System.Drawing.Size(180,22),
                    Tag=4,
                },
                    new System.Windows.Forms.ToolStripMenuItem()
                {
                    Name="space5",
                    Text="色调H",
                    Size=new System.Drawing.Size(180,22),
                    Tag=5,
                },
                     new System.Windows.Forms.ToolStripMenuItem()
                {
                    Name="space6",
                    Text="饱和度S",
                    Size=new System.Drawing.Size(180,22),
                    Tag=6,
                },
                      new System.Windows.Forms.ToolStripMenuItem()
                {
                    Name="space7",
                    Text="明度V",
                    Size=new System.Drawing.Size(180,22),
                    Tag=7,
                },
            };
            // Each of the eight items shares one handler, which tells them apart by Tag 0..7.
            tMenuItem[0].Click += SpaceItem_Click;
            tMenuItem[1].Click += SpaceItem_Click;
            tMenuItem[2].Click += SpaceItem_Click;
            tMenuItem[3].Click += SpaceItem_Click;
            tMenuItem[4].Click += SpaceItem_Click;
            tMenuItem[5].Click += SpaceItem_Click;
            tMenuItem[6].Click += SpaceItem_Click;
            tMenuItem[7].Click += SpaceItem_Click;
            menSpaceImage.DropDownItems.AddRange(tMenuItem);
            #endregion
        }

        private void SpaceItem_Click(object sender, EventArgs e)
        {
            // Tag 0 shows the stored original clone. Other tags select SpaceImages[imgChannel -
            // 1][tag - 1], e.g. tag 3 on channel 1 reads SpaceImages[0][2].
            _imgSpace = (int)(sender as System.Windows.Forms.ToolStripMenuItem).Tag;
            // Checks only that a list exists for the current channel, not the length of that
            // channel's list.
            if (SpaceImages.Count>=imgChannel)
            {
                if (_imgSpace == 0)
                {
                    // SetHImage returns without drawing if _oImage is null. Either way, the chosen
                    // image becomes _hImage for later zoom redraws.
                    SetHImage(_oImage);
                }
                else
                {
                    SetHImage(SpaceImages[imgChannel-1][_imgSpace - 1]);
                }
            }
        }

        private void ItemAll_MouseMove(object sender, MouseEventArgs e)
        {
            // Hover state for region items, read by timer1_Tick.
            _mouseInter = true;
        }

        private void ItemAll_MouseLeave(object sender, EventArgs e)
        {
            _mouseInter = false;
        }

        private void ItemAll_MouseEnter(object sender, EventArgs e)
        {
            _mouseInter = true;     
        }

        private void ItemAll_Click(object sender, EventArgs e)
        {
            // For a name like "item_1_3", names[2] is "3", so regionTransID becomes 3. Tag 1 gives
            // channel 1.
            string name = (sender as System.Windows.Forms.ToolStripMenuItem).Name;
            string[] names = name.Split('_');
            int index;
            if (int.TryParse(names[2], out index))
            {
                regionChannelID = (int)(sender as System.Windows.Forms.ToolStripMenuItem).Tag;
                regionTransID = index;
                _defaultShowRegionType = ShowRegionType.TransRegion;
                // Redraws the current image under the new display mode and indexes.
                SetHImage( _hImage);
            }

        }
        private void ItemEroAll_Click(object sender, EventArgs e)
        {
            string name = (sender as System.Windows.Forms.ToolStripMenuItem).Name;
            string[] names = name.Split('_');
            int index;
            if (int.TryParse(names[2], out index))
            {
                regionChannelID = (int)(sender as System.Windows.Forms.ToolStripMenuItem).Tag;
                regionTransID = index;
                // Same parsing as ItemAll_Click, but selects the after-erosion display mode.
                _defaultShowRegionType = ShowRegionType.TransRegionEro;
                SetHImage( _hImage);
            }

        }

        private void ItemFlaw_Click(object sender, EventArgs e)
        {
            // For "item_0_2_4", names[2] gives region 2 and names[3] gives defect 4. Both must
            // parse, or nothing changes.
            string name = (sender as System.Windows.Forms.ToolStripMenuItem).Name;
            string[] names = name.Split('_');
            int index1;
            int index2;
            if (int.TryParse(names[2], out index1) && int.TryParse(names[3], out index2))
            {
                regionChannelID = (int)(sender as System.Windows.Forms.ToolStripMenuItem).Tag;
                regionTransID = index1;
                regionDefectID = index2;

                _defaultShowRegionType = ShowRegionType.PreDefectRegion;
                SetHImage( _hImage);
            }

        }


        private void ItemProc_Click(object sender, EventArgs e)
        {
            // Builds a product copy in which only the chosen channel or region can stay enabled,
            // then hands it out through ProcUp. The deep copy keeps the shared configuration
            // returned by CurrProduct unchanged.
            string name = (sender as System.Windows.Forms.ToolStripMenuItem).Name;
            string[] names = name.Split('_');
            int index;
            if (int.TryParse(names[2], out index))
            {
                int Channel = (int)(sender as System.Windows.Forms.ToolStripMenuItem).Tag;
                ProductInfo prod = DeepCopyHelper.DeepCopyWithXmlSerializer(CurrProduct);
                // Index 0 is the "all regions" item: each region of the chosen channel keeps its
                // own flag, and every region in other channels is disabled.
                if (index == 0)
                {
                    // Loops run over MulRegions.Count rather than ChannelCount, so every channel
                    // stored in the copy is covered.
                    for (int i = 0; i < prod.GetPos(curPos).MulRegions.Count; i++)
                    {
                        for (int j = 0; j < prod.GetPos(curPos).MulRegions[i].Count; j++)
                        {
                            if (i != Channel)
                                prod.GetPos(curPos).MulRegions[i][j].enabled = false;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < prod.GetPos(curPos).MulRegions.Count; i++)
                    {
                        for (int j = 0; j < prod.GetPos(curPos).MulRegions[i].Count; j++)
                        {
                            if (i == Channel)
                            {
                                // Example: Channel 1, index 2. MulRegions[1][1] keeps whatever
                                // flag it had, and every other region in every channel is set to
                                // false.
                                if (j + 1 == index)
                                {
                                    if (prod.GetPos(curPos).MulRegions[i][j].enabled == true)
                                    {
                                        prod.GetPos(curPos).MulRegions[i][j].enabled = true;
                                    }
                                    else
                                    {
                                        prod.GetPos(curPos).MulRegions[i][j].enabled = false;
                                    }
                                }
                                else
                                {
                                    prod.GetPos(curPos).MulRegions[i][j].enabled = false;
                                }
                            }
                            else
                            {
                                prod.GetPos(curPos).MulRegions[i][j].enabled = false;
                            }
                        }
                    }
                }
                // Nothing happens when no handler is subscribed.
                ProcUp?.Invoke(prod);
            }
        }

        /// <summary>重新显示当前图片</summary>
        public void SetHImage()
        {
            // Redisplays only the current image in the stored view. LstGraphics is set to null
            // first, so earlier graphics are dropped and no overlays are drawn. Exceptions are
            // silently ignored.
            _hWin.HalconWindow.ClearWindow();
            LstGraphics = null;
            try
            {
                if (_hImage != null && _hImage.IsInitialized())
                {
                    // On the first display, SetShowImageType fits the image and redraws it through
                    // SetHImage(HImage).
                    if (_isFirst)
                    {
                        _isFirst = false;
                        SetShowImageType(_defaultShowImageType);
                    }
                    else
                    {
                        HTuple w, h;
                        HOperatorSet.GetImageSize(_hImage, out w, out h);

                        _hWin.HalconWindow.SetPaint("default");
                        // SetPart takes top row, left column, bottom row and right column in
                        // pixels. Example: a 2000 x 1000 image with a rectangle of (0, 0, 1, 1)
                        // gives 0, 0, 1000, 2000.
                        HOperatorSet.SetPart(_hWin.HalconWindow, h * _renderRect.Top, w * _renderRect.Left, h * _renderRect.Bottom, w * _renderRect.Right);

                        _hWin.HalconWindow.DispObj(_hImage);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Main redraw. It stores imgGrab as _hImage and draws, in this order: the image, the
        /// yellow rectRegion border, _lstGraphics, TextList, tempRegion, tempXLD, then either the
        /// model contour or RoughRegion. Later items paint over earlier ones. A null imgGrab
        /// returns at once and keeps the previous image. The optional clones are independent copies
        /// for the original and scaled images.
        /// </summary>
        public void SetHImage(HImage imgGrab, bool isOImage = false, bool isSImage = false)
        {
            try
            {
                if (imgGrab == null)
                    return;

                _hImage = imgGrab;
                if (isOImage)
                {
                    _oImage = imgGrab.Clone();
                }
                if (isSImage)
                {
                    _sImage = imgGrab.Clone();
                }


                _hWin.HalconWindow.ClearWindow();

                if (_hImage != null && _hImage.IsInitialized())
                {
                    // _isFirst is cleared before the call, so the SetHImage(_hImage) that
                    // SetShowImageType ends with takes the else branch and draws normally.
                    if (_isFirst)
                    {
                        _isFirst = false;
                        SetShowImageType(_defaultShowImageType);
                    }
                    else
                    {
                        HTuple w, h;
                        HOperatorSet.GetImageSize(_hImage, out w, out h);

                        _hWin.HalconWindow.SetPaint("default");

                        // A window with zero height makes the aspect ratio in SetShowImageType
                        // infinite and the rectangle infinite with it. The method then stops after
                        // clearing the window.
                        if (float.IsInfinity(_renderRect.Top) || float.IsInfinity(_renderRect.Left) || float.IsInfinity(_renderRect.Bottom) || float.IsInfinity(_renderRect.Right))
                        {
                            return;
                        }

                        HOperatorSet.SetPart(_hWin.HalconWindow, h * _renderRect.Top, w * _renderRect.Left, h * _renderRect.Bottom, w * _renderRect.Right);
                        _hWin.HalconWindow.DispObj(imgGrab);

                        // Area above zero means a non-empty selection; it is shown as a yellow
                        // contour border, not as a filled region.
                        if (rectRegion != null && rectRegion.Area > 0)
                        {
                            HXLDCont hXLD = rectRegion.GenContourRegionXld("border");
                            _hWin.HalconWindow.SetColor("yellow");
                            _hWin.HalconWindow.DispObj(hXLD);
                        }

                        if (_lstGraphics != null && _lstGraphics.Count > 0)
                        {
                            _hWin.HalconWindow.SetColor("red");
                            foreach (ObjectItem g in _lstGraphics)
                            {
                                if (g != null && g.Object != null)
                                {
                                    // Each item's own colour and draw mode replace the red set
                                    // above, and they stay in effect for later drawing.
                                    _hWin.HalconWindow.SetColor(g.Color);
                                    _hWin.HalconWindow.SetDraw(g.Draw);
                                    // Items coloured "orange red" keep whatever line width is
                                    // current; all others are reset to width 1.
                                    if (g.Color == "orange red")
                                    {

                                    }
                                    else
                                    {
                                        _hWin.HalconWindow.SetLineWidth(1);
                                    }
                                    _hWin.HalconWindow.DispObj(g.Object);

                                }
                            }
                        }

                        if (TextList != null && TextList.Count > 0)
                        {
                            foreach (var t in TextList)
                            {
                                _hWin.HalconWindow.SetColor(t.Color);
                                _hWin.HalconWindow.SetTposition(t.Row, t.Col);
                                _hWin.HalconWindow.WriteString(t.Msg);
                            }
                        }
                        if (tempRegion != null)//临时存留的 选择 并显示的区域
                        {
                            try
                            {
                                if (tempRegion.IsInitialized())
                                {
                                    // Kept region and contour are drawn in cycling colours, each
                                    // guarded separately so a released object does not stop the
                                    // remaining drawing.
                                    _hWin.HalconWindow.SetColored(12);
                                    _hWin.HalconWindow.DispObj(tempRegion);
                                }
                            }
                            catch (Exception)
                            {

                            }
                        }

                        if (tempXLD != null)//临时存留的 选择 并显示的区域
                        {
                            try
                            {
                                if (tempXLD.IsInitialized())
                                {
                                    _hWin.HalconWindow.SetColored(12);
                                    _hWin.HalconWindow.DispObj(tempXLD);
                                }
                            }
                            catch (Exception)
                            {

                            }
                        }
                        // When isSelectSmall is set, only the Match mode adds anything: the model
                        // contour for imgChannel, skipped when that entry is null. Otherwise the
                        // rough regions are drawn.
                        if (isSelectSmall)
                        {
                            
                            if (this._defaultShowRegionType == ShowRegionType.Match)
                            {
                                if (ModelContours.Count >= imgChannel)
                                {
                                    if (ModelContours[imgChannel-1] != null)
                                    {
                                        _hWin.HalconWindow.DispObj(ModelContours[imgChannel - 1]);
                                    }
                                }               
                            }
                           
                        }
                        else
                        {
                            _hWin.HalconWindow.SetDraw("margin");
                            _hWin.HalconWindow.SetLineWidth(1);
                            if (RoughRegion != null && RoughRegion.Count > 0)
                            {
                                // Orange red at width 3 applies only to the first region. The loop
                                // resets width 1 and cycling colours after each item, so the rest
                                // are drawn thin in cycling colours.
                                HWin.HalconWindow.SetLineWidth(3);
                                HWin.HalconWindow.SetColor("orange red");
                                foreach (var items in RoughRegion)
                                {
                                    if (items != null)
                                        HWin.HalconWindow.DispObj(items);
                                    HWin.HalconWindow.SetLineWidth(1);
                                    HWin.HalconWindow.SetColored(12);
                                }
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public void DrawRectangle1(out double row1, out double column1, out double row2, out double column2)
        {
            // Halcon's interactive rectangle drawing blocks until the user finishes. Wheel zoom is
            // switched off meanwhile so the displayed part cannot change under the drawing.
            CanWheel = false;
            IsDrawing = true;
            _hWin.HalconWindow.SetColor("yellow");
            _hWin.HalconWindow.DrawRectangle1(out row1, out column1, out row2, out column2);
            IsDrawing = false;
            _hWin.HalconWindow.SetColored(12);
            CanWheel = true;
        }

        /// <summary>控件大小改变后触发</summary>
        /// <param name="e">事件消息</param>
        /// <remarks>用于控制缩放模式下的大小设定</remarks>
        protected override void OnResize(EventArgs e)
        {
            // Keeps the Halcon window filling the control and refits the current mode.
            // isForceChangedLevel false keeps the zoom level and view centre, so resizing does not
            // reset zoom.
            base.OnResize(e);
            if (Width <= 0 || Height <= 0)
                return;

            if (_hWin != null)
            {
                _hWin?.SetBounds(0, 0, Width - 1, Height - 1);
            }

            if (_hImage != null && _hImage.IsInitialized())
            {
                SetShowImageType(this.ShowImageType, false);
            }
        }

        /// <summary>设置显示的类型</summary>
        /// <param name="type">显示模式</param>
        public void SetShowImageType(ShowImageType type, bool isForceChangedLevel = true)
        {
            // Fill uses the unit rectangle, so the image is stretched to the window. Other modes
            // widen the base rectangle on one axis to keep the image's aspect ratio, centred.
            // isForceChangedLevel resets zoom to level 18; otherwise the current level and
            // position are kept.
            this.ShowImageType = type;
            if (_hImage != null && _hImage.IsInitialized())
            {
                if (type == ShowImageType.Fill)
                {
                    _renderBaseRect = new RectangleF(0, 0, 1, 1);
                    if (isForceChangedLevel)
                    {
                        _renderRect = new RectangleF(0, 0, 1, 1);
                        _scale_index = DEFAULT_SCALE_INDEX;
                    }
                    else
                    {
                        // In Fill mode the top-left corner is kept when resizing without a reset,
                        // whereas the aspect-ratio branch keeps the centre.
                        _renderRect = new RectangleF(_renderRect.X, _renderRect.Y,
                           _renderBaseRect.Width * _scale_level[_scale_index], _renderBaseRect.Height * _scale_level[_scale_index]);
                    }
                }
                else
                {
                    float x, y, width, height, tmp;

                    //比例和整幅都要考虑长宽比
                    float rate = (float)_hWin.WindowSize.Width / (float)_hWin.WindowSize.Height;
                    _hImage.GetImageSize(out HTuple w, out HTuple h);

                    // Image width over height; the casts through long make the division use whole
                    // pixel counts.
                    float lhRate = (float)(long)w / (long)h;
                    // Example: window 800 x 400 (rate 2) and image 1000 x 1000 (lhRate 1). Width
                    // becomes 2 and x = -0.5, giving columns -500 to 1500, with the image centred
                    // between blank side margins.
                    if (rate > lhRate)
                    {
                        height = 1;
                        width = 1 / lhRate * rate;
                        y = 0;
                        x = -((width - 1) / 2);
                    }
                    else
                    {
                        // Example: window 400 x 800 (rate 0.5) and the same image. Height becomes
                        // 2 and y = -0.5, with blank bands above and below.
                        width = 1;
                        height = 1 * lhRate / rate;
                        x = 0;
                        y = -((height - 1) / 2);
                    }

                    _renderBaseRect = new RectangleF(x, y, width, height);
                    if (isForceChangedLevel)
                    {
                        _renderRect = new RectangleF(x, y, width, height);
                        _scale_index = DEFAULT_SCALE_INDEX;
                    }
                    else
                    {
                        tmp = _renderBaseRect.Width * _scale_level[_scale_index];
                        float tmp1 = _renderBaseRect.Height * _scale_level[_scale_index];
                        // Keeps the centre. Example: X 0.2, width 0.6 and a new width 0.5 give X =
                        // 0.2 + 0.3 - 0.25 = 0.25, so the centre stays at 0.5.
                        _renderRect = new RectangleF(_renderRect.X + _renderRect.Width / 2 - tmp / 2, _renderRect.Y + _renderRect.Height / 2 - tmp1 / 2, tmp, tmp1);
                    }
                }
                SetHImage( _hImage);
            }
            else
                _defaultShowImageType = type;
        }

        /// <summary>等比例显示</summary>
        /// <param name="sender">来自控件自己</param>
        /// <param name="e">鼠标事件</param>
        private void 等比例ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Refits with aspect ratio kept and zoom reset to level 18.
            SetShowImageType(ShowImageType.OriginSizeRate);
        }

        /// <summary>填充显示</summary>
        /// <param name="sender">来自控件自己</param>
        /// <param name="e">鼠标事件</param>
        private void menFill_Click(object sender, EventArgs e)
        {
            // Refits stretched to the window with zoom reset to level 18.
            SetShowImageType(ShowImageType.Fill);
        }

        /// <summary>
        /// 计算该区域强度获取灰度值
        /// </summary>
        /// <param name="roi">区域</param>
        /// <param name="imgGrab">灰度图</param>
        /// <returns></returns>
        private double GetDefi(HRegion roi, HImage imgGrab)
        {
            // Returns the mean 3 x 3 Sobel edge amplitude, summed absolute values, inside roi.
            // Higher values mean sharper edges. It returns 0 when either input is null or a Halcon
            // call fails; the standard deviation is discarded.
            double mean = 0;

            if (roi != null && imgGrab != null)
            {
                try
                {
                    double deviation = 0;
                    HImage tmpImg = imgGrab.ReduceDomain(roi);
                    var eim = tmpImg.SobelAmp("sum_abs", 3);
                    mean = eim.Intensity(roi, out deviation);
                }
                catch (Exception)
                {

                }
            }

            return mean;
        }

        /// <summary>
        /// True while the mouse is over a region menu item; set by the hover handlers.
        /// </summary>
        private bool _mouseInter = false;
        /// <summary>
        /// 计时器，用于当选择检测区域项时，高亮当前选择的区域
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Runs only after RefreshRegions has enabled timer1, and acts only while isSelectSmall
            // is set.
            if (isSelectSmall)
            {
                if (menTransRegion.DropDownItems.Count > 0)
                {
                    for (int i = 0; i < menTransRegion.DropDownItems.Count; i++)
                    {
                        if (i == regionChannelID)
                        {
                            if (_mouseInter) continue;
                        }
                       
                    }
                }
               
                return;
            }
            
        }
        private void menDefectRegion_Click(object sender, EventArgs e)
        {
            // Redraws the current image with the defect-region mode selected.
            _defaultShowRegionType = ShowRegionType.DefectRegion;
            SetHImage(_hImage);
        }

        private void menMatch_Click(object sender, EventArgs e)
        {
            // Selecting Match makes SetHImage draw the model contour of imgChannel, provided
            // isSelectSmall is set.
            _defaultShowRegionType = ShowRegionType.Match;
            SetHImage( _hImage);
        }

        private void 显示坐标ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Redraws the current image with the coordinate display mode selected.
            _defaultShowRegionType = ShowRegionType.Coorderation;
            SetHImage( _hImage);
        }
    }
}

// Stand-in for HALCON's .NET interface (HalconDotNet): only the members that this project calls.
// It is not HALCON: no image processing (ReduceDomain, SobelAmp and Intensity throw), regions are
// sets of rectangles, contours are polylines read from a plain text file ("row col" a line, not .hobj),
// and the window is a Windows Forms control that paints what it was shown (see HWindow.cs).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;

namespace HalconDotNet
{
    public class HalconException : Exception
    {
        public HalconException(string message) : base(message)
        {
        }
    }

    /// <summary>A number, as GetImageSize gives it.</summary>
    public class HTuple
    {
        private readonly double _value;

        public HTuple(double value)
        {
            _value = value;
        }

        public static explicit operator long(HTuple t) => (long)t._value;
        public static explicit operator double(HTuple t) => t._value;
        public static HTuple operator *(HTuple t, double d) => new HTuple(t._value * d);
    }

    public class HObject : IDisposable
    {
        public virtual bool IsInitialized() => false;

        public virtual void Dispose()
        {
        }
    }

    /// <summary>An image read from a file; keeps its pixels.</summary>
    public class HImage : HObject
    {
        public Bitmap Bitmap { get; private set; }

        public HImage(string fileName)
        {
            if (!File.Exists(fileName))
            {
                throw new HalconException("read_image: file not found: " + fileName);
            }
            using (Bitmap b = new Bitmap(fileName))
            {
                Bitmap = new Bitmap(b);
            }
        }

        private HImage(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public override bool IsInitialized() => Bitmap != null;

        public HImage Clone() => new HImage(new Bitmap(Bitmap));

        public void GetImageSize(out HTuple width, out HTuple height)
        {
            if (Bitmap == null)
            {
                throw new HalconException("get_image_size: image not initialized");
            }
            width = new HTuple(Bitmap.Width);
            height = new HTuple(Bitmap.Height);
        }

        public HImage ReduceDomain(HRegion region) => throw new HalconException("reduce_domain is not part of the stand-in");

        public HImage SobelAmp(string filterType, int size) => throw new HalconException("sobel_amp is not part of the stand-in");

        public double Intensity(HRegion regions, out double deviation) => throw new HalconException("intensity is not part of the stand-in");

        public override void Dispose()
        {
            Bitmap?.Dispose();
            Bitmap = null;
        }
    }

    /// <summary>A region: a set of rectangles, each from (row1, col1) to (row2, col2), inclusive.</summary>
    public class HRegion : HObject
    {
        public List<RectangleF> Rectangles { get; private set; }

        public HRegion()
        {
        }

        public HRegion(double row1, double column1, double row2, double column2)
        {
            Rectangles = new List<RectangleF> { RectangleF.FromLTRB((float)column1, (float)row1, (float)column2, (float)row2) };
        }

        public HRegion(HObject obj)
        {
            HRegion region = obj as HRegion;
            if (region == null || !region.IsInitialized())
            {
                throw new HalconException("not a region");
            }
            Rectangles = new List<RectangleF>(region.Rectangles);
        }

        public override bool IsInitialized() => Rectangles != null;

        public void GenEmptyRegion()
        {
            Rectangles = new List<RectangleF>();
        }

        /// <summary>Pixel count.</summary>
        public int Area => (int)Rectangles.Sum(r => (r.Width + 1) * (r.Height + 1));

        public HRegion Clone() => new HRegion(this);

        /// <summary>The outline of each rectangle, along the pixels' borders.</summary>
        public HXLDCont GenContourRegionXld(string mode)
        {
            HXLDCont cont = new HXLDCont();
            foreach (RectangleF r in Rectangles)
            {
                RectangleF b = PixelBorder(r);
                cont.Contours.Add(new[] { new PointF(b.Left, b.Top), new PointF(b.Right, b.Top), new PointF(b.Right, b.Bottom), new PointF(b.Left, b.Bottom), new PointF(b.Left, b.Top) });
            }
            return cont;
        }

        /// <summary>A rectangle of pixel centres to the rectangle along the pixels' borders.</summary>
        internal static RectangleF PixelBorder(RectangleF r) => RectangleF.FromLTRB(r.Left - 0.5f, r.Top - 0.5f, r.Right + 0.5f, r.Bottom + 0.5f);

        public override void Dispose()
        {
            Rectangles = null;
        }
    }

    /// <summary>Contours: polylines of (x = column, y = row) points.</summary>
    public class HXLDCont : HObject
    {
        public List<PointF[]> Contours { get; private set; } = new List<PointF[]>();

        public override bool IsInitialized() => Contours != null;

        /// <summary>Reads one polyline, a "row col" point a line.</summary>
        public void ReadObject(string fileName)
        {
            if (!File.Exists(fileName))
            {
                throw new HalconException("read_object: file not found: " + fileName);
            }
            PointF[] points = File.ReadAllLines(fileName)
                .Select(l => l.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
                .Where(p => p.Length == 2)
                .Select(p => new PointF(float.Parse(p[1], CultureInfo.InvariantCulture), float.Parse(p[0], CultureInfo.InvariantCulture)))
                .ToArray();
            Contours = new List<PointF[]> { points };
        }

        /// <summary>numObj -1: from index to the last.</summary>
        public HXLDCont CopyObj(int index, int numObj)
        {
            HXLDCont copy = new HXLDCont();
            copy.Contours.AddRange(numObj < 0 ? Contours.Skip(index - 1) : Contours.Skip(index - 1).Take(numObj));
            return copy;
        }

        public override void Dispose()
        {
            Contours = null;
        }
    }

    public static class HOperatorSet
    {
        public static void GetImageSize(HObject image, out HTuple width, out HTuple height)
        {
            HImage img = image as HImage;
            if (img == null)
            {
                throw new HalconException("get_image_size: not an image");
            }
            img.GetImageSize(out width, out height);
        }

        public static void SetPart(HWindow window, HTuple row1, HTuple column1, HTuple row2, HTuple column2)
        {
            window.SetPart((double)row1, (double)column1, (double)row2, (double)column2);
        }
    }
}

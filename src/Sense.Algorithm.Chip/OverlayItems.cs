/*
 * Holds what to show for a text label (row, column, message, color) and for a HALCON iconic object
 * (color, draw mode). Fields are public, and the constructors only assign them.
 */
using HalconDotNet;
using System.Drawing;

namespace Sense.Algorithm.Chip
{
    public class TextItem
    {
        public int Row;
        public int Col;

        /// <summary>
        /// "red" "black" "white" "yellow"
        /// </summary>
        public string Color;
        public string Msg;
        public TextItem(int row, int col, string msg, string color = "yellow")
        {
            Row = row;
            Col = col;
            Msg = msg;
            Color = color;
        }
    }

    public class ObjectItem
    {
        public HObject Object;
        /// <summary>
        /// "red" "green" "yellow" "blue" ...
        /// </summary>
        public string Color;

        public string Draw;

        /// <summary>
        /// Draw defaults to "margin", the HALCON draw-mode value for outlines rather than filled
        /// regions.
        /// </summary>
        public ObjectItem(HObject hobj, string color = "blue", string draw = "margin")
        {
            Object = hobj;
            Color = color;
            Draw = draw;
        }
    }
}

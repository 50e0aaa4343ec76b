/*
 * Holds one curve's points in pixels and millimetres, its spline points, polynomials and label;
 * center returns the middle pixel point, so positionsPX must not be empty.
 */
using System.Collections.Generic;
using System.Drawing;

namespace RenderingPresentation
{
    public class CurveDescription
    {
        public bool isFull;
        public  List<Point> positionsPX; // отрисовка
        public  List<PointF> positionsMM; // расчеты для любой развертки
        public  List<Point> curve; // визуализация сплайна
        public List<CurveFormat> polynoms;
        public LabelDescription label;
        public Point center { get { return positionsPX[positionsPX.Count / 2]; } }
    }
}

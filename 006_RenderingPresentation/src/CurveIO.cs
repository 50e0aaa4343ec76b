using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;

namespace RenderingPresentation
{
    /// <summary>
    /// IO tools for curves.
    /// </summary>
    public static class CurveIO
    {
        /// <summary>
        /// Export a curve to a file. It makes an xml file. All curves are reference with the same filename.
        /// </summary>
        /// <param name="fileSavePath">Path of the saved file.</param>
        /// <param name="filename">Filename of all the curves.</param>
        /// <param name="view">View of all the curves.</param>
        /// <param name="gate">Gate of all the curves.</param>
        /// <param name="lengths">Lengths.</param>
        /// <param name="controlPoints">Control points.</param>
        /// <param name="polynoms">Polynoms indicating the curves.</param>
        public static void ExportCurves(string fileSavePath, string filename, string view, string gate, List<string> lengths, List<List<PointF>> controlPoints, List<List<CurveFormat>> polynoms)
        {
            // Create document.
            XmlDocument doc = CreateCurvesExport(filename, view, gate, lengths, controlPoints, polynoms);

            // Save
            doc.Save(fileSavePath);
        }

        /// <summary>
        /// Create an XML document.
        /// </summary>
        /// <param name="filename">Filename.</param>
        /// <param name="view">View.</param>
        /// <param name="gate">Gate.</param>
        /// <param name="lengths">Lengths.</param>
        /// <param name="controlPoints">Control points.</param>
        /// <param name="polynoms">Polynoms.</param>
        /// <returns>A Xml document.</returns>
        private static XmlDocument CreateCurvesExport(string filename, string view, string gate, List<string> lengths, List<List<PointF>> controlPoints, List<List<CurveFormat>> polynoms)
        {
            // Create document.
            XmlDocument output = new XmlDocument();

            // Create root node, and append it.
            XmlNode curvesNode = output.CreateElement("Curves");
            // The root element is appended before its children; a document holds only one root.
            output.AppendChild(curvesNode);

            // Create filename node, and append it to root node.
            XmlNode filenameNode = output.CreateElement("FileName");
            // InnerText escapes XML special characters, so any file name, view or gate text is
            // allowed.
            filenameNode.InnerText = filename;
            curvesNode.AppendChild(filenameNode);

            // Create view node, and append it to root node.
            XmlNode viewNode = output.CreateElement("View");
            viewNode.InnerText = view;
            curvesNode.AppendChild(viewNode);

            // Create gate node, and append it to root node.
            XmlNode gateNode = output.CreateElement("PlaneGate");
            gateNode.InnerText = gate;
            curvesNode.AppendChild(gateNode);

            // For all curves.
            for (int index = 0; index < controlPoints.Count; ++index)
            {
                // Get lists.
                List<PointF> controlPointsList = controlPoints[index];
                // controlPoints, polynoms and lengths are read with the same index, so polynoms
                // and lengths need at least as many entries as controlPoints.
                List<CurveFormat> polynomsList = polynoms[index];

                // Create curve node. Append it to main node.
                XmlNode curveNode = output.CreateElement("Curve");
                curvesNode.AppendChild(curveNode);

                // Create length node. Append it to curve node.
                XmlNode lengthNode = output.CreateElement("Length");
                // Length is written as the caller's string, with no rounding or formatting here.
                lengthNode.InnerText = lengths[index];
                curveNode.AppendChild(lengthNode);

                // Create control points parent node. Append it to curve node.
                XmlNode controlPointsNode = output.CreateElement("ControlPoints");
                curveNode.AppendChild(controlPointsNode);

                // For all control point.
                for (int controlPointsIndex = 0; controlPointsIndex < controlPointsList.Count; ++controlPointsIndex)
                {
                    // Create control point node. Append it to control points parent node.
                    XmlNode controlPointNode = output.CreateElement("P" + (controlPointsIndex + 1).ToString());
                    // Element names are P1, P2, …; the coordinates are rounded to 3 decimals with
                    // the current culture's decimal separator.
                    controlPointNode.InnerText = String.Format("X = {0}, Y = {1}", Math.Round(controlPointsList[controlPointsIndex].X, 3), Math.Round(controlPointsList[controlPointsIndex].Y, 3));
                    controlPointsNode.AppendChild(controlPointNode);
                }

                // Create polynomes parent node. Append it to curve node.
                XmlNode polynomsNode = output.CreateElement("Polynoms");
                curveNode.AppendChild(polynomsNode);

                // For all polynomes.
                for (int polynomIndex = 0; polynomIndex < polynomsList.Count; ++polynomIndex)
                {
                    // Create polynom node. Append it to polynoms parent node.
                    XmlNode polynomNode = output.CreateElement(String.Format("P{0}-P{1}", polynomIndex + 1, polynomIndex + 2));
                    polynomsNode.AppendChild(polynomNode);

                    // Create X node. Append it to polynom node.
                    XmlNode xNode = output.CreateElement("X");
                    // X and Y are written as separate elements with the coefficients already
                    // multiplied by the factors.
                    xNode.InnerText = polynomsList[polynomIndex].XString();
                    polynomNode.AppendChild(xNode);

                    // Create Y node. Append it to polynom node.
                    XmlNode yNode = output.CreateElement("Y");
                    yNode.InnerText = polynomsList[polynomIndex].YString();
                    polynomNode.AppendChild(yNode);
                }                
            }

            // Return document.
            return output;
        }
    } // End of export.
}

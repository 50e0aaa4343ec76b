/*
 * Draws axis titles and tick labels beside a box in screen space. The constructor scales the label
 * offsets to the box size and fills in the label text. Each Render call projects the box corners
 * to the display and finds their convex hull with ConvexHull.GrahamScanInd. For each axis it takes
 * the first box edge that lies on the hull outline, places that axis's title at the edge midpoint
 * and three labels at its ends and middle, and prints them all inside one Begin2D/End2D pair.
 */
using System;
using System.Threading;
using System.Linq;
using System.Collections.Generic;

using OpenTK;
using OpenTK.Graphics.OpenGL;

using RenderingBaseLibrary;
using RenderingBaseLibrary.Objects;
using QuickFontOTK;

//https://ru.wikibooks.org/wiki/%D0%A0%D0%B5%D0%B0%D0%BB%D0%B8%D0%B7%D0%B0%D1%86%D0%B8%D0%B8_%D0%B0%D0%BB%D0%B3%D0%BE%D1%80%D0%B8%D1%82%D0%BC%D0%BE%D0%B2/%D0%A1%D0%BE%D0%B7%D0%B4%D0%B0%D0%BD%D0%B8%D0%B5_%D0%B2%D1%8B%D0%BF%D1%83%D0%BA%D0%BB%D0%BE%D0%B9_%D0%BE%D0%B1%D0%BE%D0%BB%D0%BE%D1%87%D0%BA%D0%B8_(%D0%B0%D0%BB%D0%B3%D0%BE%D1%80%D0%B8%D1%82%D0%BC_%D0%A0%D1%8D%D0%B9%D1%81%D0%B0_%C2%AB%D0%9E%D0%B1%D0%B5%D1%80%D1%82%D0%B5%D1%87%D0%BA%D0%B0%C2%BB)

namespace RenderingDataBaseLibrary.Objects
{
	public class CubeAxesWidget
	{
		/// <summary>
		/// Gives the viewport size and the world-to-display projection used when labels are placed
		/// and printed.
		/// </summary>
		protected PerspectiveCamera _camera;
		protected BoxVerticesSet _boundingBoxVertices;

		/// <summary>
		/// Indexed [axis, tick]: axis 0..2 is X, Y, Z, and tick 0, 1, 2 is the edge start, middle
		/// and end.
		/// </summary>
		protected TextPrimitive[,] labels;
		protected TextPrimitive[] titles;

		//offsets:
		protected float titleOffset = 40f;
		protected float labelOffset = 10f;

		/// <summary>
		/// valuesToShow only supplies the numbers printed on the labels, while boundingBox fixes
		/// where they are drawn, so the two boxes can differ.
		/// </summary>
		public CubeAxesWidget(PerspectiveCamera camera, BoundingBox boundingBox, StartPositionType startPosition, BoundingBox valuesToShow)
		{
			_camera = camera;
			_boundingBoxVertices = new BoxVerticesSet(boundingBox);

			Vector3 dims = boundingBox.Size;
			float maxDim = dims.X;
			if (maxDim < dims.Y) maxDim = dims.Y;
			if (maxDim < dims.Z) maxDim = dims.Z;

			// Both offsets follow the largest box side: with sides 140, 70, 30, titleOffset is 140
			// / 14 = 10 and labelOffset is 10 / 3 ≈ 3.33.
			titleOffset = maxDim / 14;
			labelOffset = titleOffset / 3;

			titles = new TextPrimitive[3];
			labels = new TextPrimitive[3, 3];

			for (int fi = 0; fi<3; fi++)
			{
				titles[fi] = new TextPrimitive(_camera, 16f);
				Thread.Sleep(5);
				for (int li = 0; li < 3; li++)
				{
					labels[fi, li] = new TextPrimitive(_camera, 10f);
					//indens to avoid local memory collision
					Thread.Sleep(5); 
				}
			}

			// Label text is set once here; Render only moves and prints the labels.
			SetRanges(startPosition, valuesToShow);
			SetAxesText("Scan (mm)", "Depth (mm)", "Index (mm)");
		}

		public void Dispose()
		{ }

		/// <summary>
		/// Right-hand starts swap the X range and upper starts swap the Z range, so the first label
		/// shows the value at the chosen start corner. Example: UPPERRIGHT with X from 0 to 100
		/// gives labels "100", "50", "0". A start type not listed in the switch leaves every range
		/// at 0.
		/// </summary>
		protected void SetRanges(StartPositionType startPosition, BoundingBox valuesToShow)
		{
			float valuesMinX = valuesToShow.Min.X;
			float valuesMinY = valuesToShow.Min.Y;
			float valuesMinZ = valuesToShow.Min.Z;
			float valuesMaxX = valuesToShow.Max.X;
			float valuesMaxY = valuesToShow.Max.Y;
			float valuesMaxZ = valuesToShow.Max.Z;

			float xMin = 0f;
			float xMax = 0f;
			float yMin = 0f;
			float yMax = 0f;
			float zMin = 0f;
			float zMax = 0f;
			switch (startPosition)
			{
				case StartPositionType.LOWERLEFT:
					xMin = valuesMinX; xMax = valuesMaxX;
					yMin = valuesMinY; yMax = valuesMaxY;
					zMin = valuesMinZ; zMax = valuesMaxZ;
					break;
				case StartPositionType.UPPERLEFT:
					xMin = valuesMinX; xMax = valuesMaxX;
					yMin = valuesMinY; yMax = valuesMaxY;
					zMin = valuesMaxZ; zMax = valuesMinZ;
					break;
				case StartPositionType.LOWERRIGHT:
					xMin = valuesMaxX; xMax = valuesMinX;
					yMin = valuesMinY; yMax = valuesMaxY;
					zMin = valuesMinZ; zMax = valuesMaxZ;
					break;
				case StartPositionType.UPPERRIGHT:
					xMin = valuesMaxX; xMax = valuesMinX;
					yMin = valuesMinY; yMax = valuesMaxY;
					zMin = valuesMaxZ; zMax = valuesMinZ;
					break;
			}

			labels[0, 0].Text = Math.Round(xMin, 2).ToString();
			// The middle label is the mean of the two ends, rounded to two decimals like the ends.
			labels[0, 1].Text = Math.Round((xMin + xMax) / 2, 2).ToString();
			labels[0, 2].Text = Math.Round(xMax, 2).ToString();
			labels[1, 0].Text = Math.Round(yMin, 2).ToString();
			labels[1, 1].Text = Math.Round((yMin + yMax) / 2, 2).ToString();
			labels[1, 2].Text = Math.Round(yMax, 2).ToString();
			labels[2, 0].Text = Math.Round(zMin, 2).ToString();
			labels[2, 1].Text = Math.Round((zMin + zMax) / 2, 2).ToString();
			labels[2, 2].Text = Math.Round(zMax, 2).ToString();
		}

		public void SetAxesText(string xText, string yText, string zText)
		{
			titles[0].Text = xText;
			titles[1].Text = yText;
			titles[2].Text = zText;
		}

		public void Render()
		{
			TextLabel.Begin2D(new System.Drawing.Rectangle(0, 0, _camera.ViewportWidth, _camera.ViewportHeight));

			Vector3[] vset = _boundingBoxVertices.VerticesSet;
			// The hull indices point into vset, because the projected list keeps vset's order.
			List<int> CHInd = ConvexHull.GrahamScanInd(vset.ToList().ConvertAll(x => _camera.WorldToDisplay(x)));

			int[,] xedges = _boundingBoxVertices.XEdges;
			List<int[]> nearest_xedges = new List<int[]>();
			// An edge whose two corners are neighbours on the hull is part of the box's screen
			// outline, so labels placed along it do not overlap the box.
			for (int i = 0; i < xedges.GetLength(0); i++)
			{
				if(CheckEdge(CHInd, xedges[i, 0], xedges[i, 1]))
				{
					nearest_xedges.Add(new int[] { xedges[i, 0], xedges[i, 1] });
				}
			}
			if (nearest_xedges.Count > 0)
			{
				int ind1 = nearest_xedges[0][0];
				int ind2 = nearest_xedges[0][1];
				// The title sits further out (titleOffset) than the labels (labelOffset). The X
				// axis is pushed out only along Y and Z, so along X it stays at the edge's own
				// position.
				titles[0].Position = MoveAway(((vset[ind1] + vset[ind2]) / 2), 0, titleOffset, titleOffset);
				labels[0, 0].Position = MoveAway(vset[ind1], 0, labelOffset, labelOffset);
				labels[0, 1].Position = MoveAway(((vset[ind1] + vset[ind2]) / 2), 0, labelOffset, labelOffset);
				labels[0, 2].Position = MoveAway(vset[ind2], 0, labelOffset, labelOffset);

				// Passing false skips each label's own Begin2D/End2D, because the 2D mode was
				// already entered at the top of Render.
				titles[0].Render(false);
				for (int i = 0; i < 3; i++)
				    labels[0, i].Render(false);

			}


			int[,] yedges = _boundingBoxVertices.YEdges;
			List<int[]> nearest_yedges = new List<int[]>();
			for (int i = 0; i < yedges.GetLength(0); i++)
			{
				if (CheckEdge(CHInd, yedges[i, 0], yedges[i, 1]))
				{
					nearest_yedges.Add(new int[] { yedges[i, 0], yedges[i, 1] });
				}
			}
			if (nearest_yedges.Count > 0)
			{
				int ind1 = nearest_yedges[0][0];
				int ind2 = nearest_yedges[0][1];
				// The Y axis gets no push along Y, only along X and Z.
				titles[1].Position = MoveAway(((vset[ind1] + vset[ind2]) / 2), titleOffset, 0, titleOffset);
				labels[1, 0].Position = MoveAway(vset[ind1], labelOffset, 0, labelOffset);
				labels[1, 1].Position = MoveAway(((vset[ind1] + vset[ind2]) / 2), labelOffset, 0, labelOffset);
				labels[1, 2].Position = MoveAway(vset[ind2], labelOffset, 0, labelOffset);

				titles[1].Render(false);
				for (int i = 0; i < 3; i++)
					labels[1, i].Render(false);
			}

			int[,] zedges = _boundingBoxVertices.ZEdges;
			List<int[]> nearest_zedges = new List<int[]>();
			for (int i = 0; i < zedges.GetLength(0); i++)
			{
				if (CheckEdge(CHInd, zedges[i, 0], zedges[i, 1]))
				{
					nearest_zedges.Add(new int[] { zedges[i, 0], zedges[i, 1] });
				}
			}
			if (nearest_zedges.Count > 0)
			{
				int ind1 = nearest_zedges[0][0];
				int ind2 = nearest_zedges[0][1];
				// The Z axis gets no push along Z, only along X and Y.
				titles[2].Position = MoveAway(((vset[ind1] + vset[ind2]) / 2), titleOffset, titleOffset, 0);
				labels[2, 0].Position = MoveAway(vset[ind1], labelOffset, labelOffset, 0);
				labels[2, 1].Position = MoveAway(((vset[ind1] + vset[ind2]) / 2), labelOffset, labelOffset, 0);
				labels[2, 2].Position = MoveAway(vset[ind2], labelOffset, labelOffset, 0);

				titles[2].Render(false);
				for (int i = 0; i < 3; i++)
					labels[2, i].Render(false);
			}

			TextLabel.End2D();
		}

		/// <summary>
		/// Treats the hull as a closed loop, so the first and last entries are neighbours. Example:
		/// hull [3, 1, 5, 7] with v1 = 7 and v2 = 3 gives IndexOf 3; (3 + 1) % 4 = 0 points at 3,
		/// so the result is true.
		/// </summary>
		protected bool CheckEdge(List<int> vertices, int v1, int v2)
		{ //v1, v2 are numbers of widget-box-set vertices
			if (vertices.Contains(v1))
			{
				int ind1 = vertices.IndexOf(v1);
				if (vertices[(ind1 + 1) % vertices.Count] == v2 || vertices[(ind1 - 1 + vertices.Count) % vertices.Count] == v2) return true;
				else return false;
			}
			return false;
		}

		/// <summary>
		/// Moves each coordinate further from the world origin on its own axis. For example, (-5,
		/// 2, 0) with offsets 1, 1, 1 becomes (-6, 3, 0). A coordinate that is exactly zero stays 0
		/// whatever the offset.
		/// </summary>
		protected Vector3 MoveAway(Vector3 v, float x, float y, float z)
		{
			return new Vector3(
			    v.X > 0 ? v.X + x : v.X < 0 ? v.X - x : 0,
			    v.Y > 0 ? v.Y + y : v.Y < 0 ? v.Y - y : 0, 
			    v.Z > 0 ? v.Z + z : v.Z < 0 ? v.Z - z : 0); 
		}

	}
}

using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;

//https://ru.wikibooks.org/wiki/%D0%A0%D0%B5%D0%B0%D0%BB%D0%B8%D0%B7%D0%B0%D1%86%D0%B8%D0%B8_%D0%B0%D0%BB%D0%B3%D0%BE%D1%80%D0%B8%D1%82%D0%BC%D0%BE%D0%B2/%D0%A1%D0%BE%D0%B7%D0%B4%D0%B0%D0%BD%D0%B8%D0%B5_%D0%B2%D1%8B%D0%BF%D1%83%D0%BA%D0%BB%D0%BE%D0%B9_%D0%BE%D0%B1%D0%BE%D0%BB%D0%BE%D1%87%D0%BA%D0%B8_(%D0%B0%D0%BB%D0%B3%D0%BE%D1%80%D0%B8%D1%82%D0%BC_%D0%A0%D1%8D%D0%B9%D1%81%D0%B0_%C2%AB%D0%9E%D0%B1%D0%B5%D1%80%D1%82%D0%B5%D1%87%D0%BA%D0%B0%C2%BB)
//https://ifmo.ru/unusual_content/prog_alg_ch_7.3.pdf

namespace RenderingDataBaseLibrary.Objects
{
	/// <summary>
	/// Works on 2D points and returns indices into the caller's list.
	/// </summary>
	public static class ConvexHull
	{
		/* Graham scan algorithm is O(n*log(n)) */
		public static List<int> GrahamScanInd(List<PointF> pointSet)
		{
			// Works on a copy because collinear handling removes points.
			List<PointF> P = new List<PointF>();
			for (int p = 0; p < pointSet.Count; p++)
				P.Add(pointSet[p]);

			List<int> inds = new List<int>();
			for (int i = 0; i < P.Count; i++) inds.Add(i);
			//1. Выберем за начальную вершину любую из крайних вершин.
			for (int i = 1; i < inds.Count; i++)
			{
				if (P[inds[i]].X < P[inds[0]].X)
				{
					int temp = inds[i];
					inds[i] = inds[0];
					inds[0] = temp;
				}
			}
			//2. Как только мы знаем начальную вершину, мы сортируем (обычно пользуясь quicksort) остальные вершины 
			//по их полярному углу относительно данной начальной вершины.
			//quicksort тут заменил на исправленную сортировку вставкой:
			for (int i = 2; i < inds.Count; i++)
			{
				int j = i;
				// The insertion sort orders points by angle around inds[0] using the sign of the
				// cross product.
				float rot = Rotate(P[inds[0]], P[inds[j - 1]], P[inds[j]]);
				while ((j > 1) && (rot <= 0))
				{
					// With a point collinear to the start, the nearer of the two is dropped and
					// the hull is rebuilt by recursion. Returned indices at or past the removed
					// one are shifted up by one so they point into the original list again.
					if (rot == 0) // случай точек на одной прямой
					{
						float dist1 = Distance(P[inds[0]], P[inds[j - 1]]);
						float dist2 = Distance(P[inds[0]], P[inds[j]]);
						int indremove = (dist1 < dist2) ? (j - 1) : j;
						indremove = inds[indremove];
						P.RemoveAt(indremove);
						//строим iглоб без iудал
						List<int> iglob = GrahamScanInd(P);
						//теперь iглоб → iглоб∪{iудал}
						for (int ii = 0; ii < iglob.Count; ii++)
							if (iglob[ii] >= indremove) iglob[ii] = iglob[ii] + 1; //сдвигаем индексы
						return iglob;
					}
					else
					{
						int temp = inds[j];
						inds[j] = inds[j - 1];
						inds[j - 1] = temp;
						j--;
						rot = Rotate(P[inds[0]], P[inds[j - 1]], P[inds[j]]);
					}
				}
			}
			//3. Когда все движется должным образом, последние две вершины в сортированном массиве всегда находятся в оболочке. 
			//Мы проверяем каждую тройку сортированных вершин V[i-2], V[i-1], V[i] и смотрим, строят ли они левый или правый поворот. 
			//(То есть мы спрашиваем: можем ли мы добраться до V[i] передвигаясь по прямой линии от V[i-2] до V[i-1]?) 
			//Если они создают левый поворот, тогда мы ходим дальше по часовой стрелке. 
			//В противном случае, мы удаляем V[i-1] из индекса и сдвигаем обратно к V[i-2].
			//теперь нужно перекомпановать P так, чтобы CH был начинался с t0:
			List<int> CH = new List<int>();
			CH.Add(inds[0]);
			CH.Add(inds[1]);
			int k = 2;
			while (k < inds.Count)
			{
				// Pops while the turn is clockwise; collinear points (0) are kept on the hull.
				while (Rotate(P[CH[CH.Count - 2]], P[CH[CH.Count - 1]], P[inds[k]]) < 0)
					CH.RemoveAt(CH.Count - 1);
				CH.Add(inds[k]);
				k++;
			}
			return CH;
		}

		public static List<PointF> GrahamScanPoints(List<PointF> pointSet)
		{ 
			List<int> CHPointIndices = GrahamScanInd(pointSet);
			List<PointF> CHPoints = new List<PointF>();
			for (int i = 0; i < CHPointIndices.Count; i++)
				CHPoints.Add(pointSet[CHPointIndices[i]]);
			return CHPoints;
		}

		/// <summary>
		/// Returns one entry per break point along AB, ending with B. The flag is true for the
		/// stretch that leads up to that point lying inside CH. CH must be a convex polygon given
		/// in order.
		/// </summary>
		public static List<Tuple<PointF, bool>> Intersect1(List<PointF> CH, PointF A, PointF B)
		{ //если отрезок AB целиком вне CH, возвращается пустой список

			//Добавим нужные сечения в начало и конец закольцованного списка сечений:
			List<PointF> sections = FindSortedIntersections(CH, A, B);
			sections.Insert(0, A);
			sections.Add(B);

			//Если отрезок AB лежит внутри CH, то в результате поиска пересечений, A рассматривается как выход из CH, но на самом деле это не так. 
			//Поэтому знак нужно постоянно менять(инвертировать), таким образом мы находим и отрезки лежащие в CH. Если A лежит внутри CH, то меняем знак на противоположный, чтобы CH-сегменты остались:
			bool external = !Contains(CH, A); //findsigh and inverts it

			List<Tuple<PointF, bool>> result = new List<Tuple<PointF, bool>>();
			while (sections.Count >= 2)
			{
				PointF p1 = sections[0];
				PointF p2 = sections[1];
				// p2 closes the stretch that starts at sections[0].
				result.Add(new Tuple<PointF, bool>(p2, !external));
				sections.RemoveAt(0);
				external = !external;
			}
			return result;
		}

		public static List<Tuple<PointF, bool>> Intersect3(List<PointF> CH1, List<PointF> CH2, List<PointF> CH3, PointF A, PointF B)
		{ //если отрезок AB целиком вне CH, возвращается пустой список
			List<Tuple<PointF, bool>> intersections1 = Intersect1(CH1, A, B);
			List<Tuple<PointF, bool>> intersections2 = Intersect1(CH2, A, B);
			List<Tuple<PointF, bool>> intersections3 = Intersect1(CH3, A, B);
			return CombineIntersections(CombineIntersections(intersections1, intersections2, A), intersections3, A);
		}

		/// <summary>
		/// Merges two ordered break lists by distance from A; the flag of each point is true only
		/// when both inputs are inside at that point. Both lists are expected to end at the same
		/// point B, which is added last.
		/// </summary>
		private static List<Tuple<PointF, bool>> CombineIntersections(List<Tuple<PointF, bool>> sections1, List<Tuple<PointF, bool>> sections2, PointF A)
		{
			List<Tuple<PointF, bool>> unitedSections = new List<Tuple<PointF, bool>>();
			while (sections1.Count > 1 || sections2.Count > 1)
			{
				Tuple<PointF, bool> sec1 = sections1[0];
				Tuple<PointF, bool> sec2 = sections2[0];
				float dist1 = (Distance(A, sec1.Item1));
				float dist2 = (Distance(A, sec2.Item1));

				//случай, если точка на обоих сечениях(The intersection is a point):
				if (Math.Abs(dist1 - dist2) < 0.001f)
				{
					unitedSections.Add(new Tuple<PointF, bool>(sec1.Item1, (sec1.Item2 && sec2.Item2))); //сетим результирующей точке объединенный флаг
					sections1.RemoveAt(0);
					sections2.RemoveAt(0);
				}
				else if (dist1 < dist2)
				{ //добавляет точку с флагом, отвергает одну из списка
					unitedSections.Add(new Tuple<PointF, bool>(sec1.Item1, (sec1.Item2 && sec2.Item2)));
					sections1.RemoveAt(0);
				}
				else if (dist2 < dist1)
				{ //добавляет точку с флагом, отвергает одну из списка
					unitedSections.Add(new Tuple<PointF, bool>(sec2.Item1, (sec1.Item2 && sec2.Item2)));
					sections2.RemoveAt(0);
				}
			}
			unitedSections.Add(new Tuple<PointF, bool>(sections1[0].Item1, sections1[0].Item2 && sections2[0].Item2));
			return unitedSections;
		}

		/// <summary>
		/// Wedge test: A must lie within the angle at P[0], then a binary search finds the fan
		/// triangle P[0], P[l], P[r] that holds it.
		/// </summary>
		private static bool Contains(List<PointF> P, PointF A)
		{ /* возвращает True, если A внутри P, иначе False; здесь P - двумерный выпуклый многоугольник */
			int N = P.Count;
			// Needs at least three vertices in counter-clockwise order.
			if ((Rotate(P[0], P[1], A) < 0) || (Rotate(P[0], P[N - 1], A) > 0)) return false;
			//  Processing binary search
			int l = 1;
			int r = N - 1;
			while (r - l > 1)
			{
				int m = (l + r) / 2;
				if (Rotate(P[0], P[m], A) < 0) r = m;
				else l = m;
			}
			return !Intersect(P[0], A, P[l], P[r]);
		}

		private static float Distance(PointF A, PointF B)
		{
			return (float)Math.Sqrt((A.X - B.X) * (A.X - B.X) + (A.Y - B.Y) * (A.Y - B.Y));
		}

		/// <summary>
		/// 2D cross product of AB and BC: positive for a left turn, 0 for collinear points,
		/// negative for a right turn.
		/// </summary>
		private static float Rotate(PointF A, PointF B, PointF C)
		{
			return ((B.X - A.X) * (C.Y - B.Y)) - ((B.Y - A.Y) * (C.X - B.X));
		}

		private static bool Intersect(PointF A, PointF B, PointF C, PointF D)
		{ /* отрезки AB и CD имеют точку пересечения) */
			// A touching end of CD counts as a hit, but touching AB at its end does not.
			return (Rotate(A, B, C) * Rotate(A, B, D) <= 0 && Rotate(C, D, A) * Rotate(C, D, B) < 0);
		}

		private static bool Intersect(PointF A, PointF B, PointF C, PointF D, out PointF E)
		{ /* если линия и отрезок имеют точку пересечения, функция возвращает true, иначе false */
			if (Intersect(A, B, C, D))
			{
				float a1 = A.Y - B.Y; //y1 - y2
				float b1 = B.X - A.X; //x2 - x1
				float c1 = (A.X * B.Y) - (A.Y * B.X); //x1*y2 - y1*x2
				float a2 = C.Y - D.Y; //y3 - y4
				float b2 = D.X - C.X; //x4 - x3
				float c2 = (C.X * D.Y) - (C.Y * D.X); //x3*y4 - y3*x4
				// Solves the two line equations a*x + b*y + c = 0. Choosing a1 or b1 as the
				// divisor avoids dividing by zero for horizontal or vertical AB.
				if (a1 != 0)
				{
					float y = -(a1 * c2 - a2 * c1) / (a1 * b2 - a2 * b1);
					float x = -(b1 * y + c1) / a1;
					E = new PointF(x, y);
					return true;
				}
				else if (b1 != 0)
				{
					float x = (b1 * c2 - b2 * c1) / (a1 * b2 - a2 * b1);
					float y = -(a1 * x + c1) / b1;
					E = new PointF(x, y);
					return true;
				}
				else
				{
					E = new PointF();
					return false;
				}
			}
			else
			{
				E = new PointF();
				return false;
			}
		}

		private static List<PointF> FindSortedIntersections(List<PointF> CH, PointF A, PointF B)
		{
			List<PointF> intersections = new List<PointF>();
			// The modulo closes the polygon by pairing the last vertex with the first.
			for (int i = 0; i < CH.Count; i++)
			{ //запускаем перебор ребер:
				PointF C;
				if (Intersect(CH[i], CH[(i + 1) % CH.Count], A, B, out C))
				{
					intersections.Add(C);
				}
			}
			//сортируем точки пересечений по расстоянию от A:
			intersections = intersections.OrderBy(x => Distance(A, x)).ToList();
			return intersections;
		}

	}
}

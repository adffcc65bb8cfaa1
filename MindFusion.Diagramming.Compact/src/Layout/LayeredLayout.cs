using System;
using System.Collections.Generic;
using System.Drawing;

namespace MindFusion.Diagramming.Compact.Layout
{
	/// <summary>
	/// The direction in which LayeredLayout stacks its layers.
	/// </summary>
	public enum Orientation
	{
		TopToBottom,
		LeftToRight
	}

	/// <summary>
	/// Arranges the chart's nodes in layers along their arrows.
	/// </summary>
	public class LayeredLayout
	{
		private int xGap = 10;
		private int nodeDistance = 20;
		private int layerDistance = 40;
		private Orientation orientation = Orientation.TopToBottom;

		/// <summary>
		/// Margin from the document's left and top edges.
		/// </summary>
		public int XGap
		{
			get { return xGap; }
			set { xGap = value; }
		}

		/// <summary>
		/// Gap between neighbouring nodes of a layer.
		/// </summary>
		public int NodeDistance
		{
			get { return nodeDistance; }
			set { nodeDistance = value; }
		}

		/// <summary>
		/// Gap between neighbouring layers.
		/// </summary>
		public int LayerDistance
		{
			get { return layerDistance; }
			set { layerDistance = value; }
		}

		public Orientation Orientation
		{
			get { return orientation; }
			set { orientation = value; }
		}

		/// <summary>
		/// Puts every node that does not IgnoreLayout in layers by the longest path along the
		/// arrows that do not IgnoreLayout, orders each layer by barycentre sweeps, then routes
		/// those arrows anew.
		/// </summary>
		public void Arrange(FlowChart chart)
		{
			List<Node> nodes = new List<Node>();
			foreach (Item item in chart.Items)
				if (item is Node && !item.IgnoreLayout)
					nodes.Add((Node)item);
			int n = nodes.Count, count = 0, done = 0;
			int[] post = new int[n], layer = new int[n], byPost = new int[n];
			double[] pos = new double[n];
			for (int i = 0; i < n; i++)
				post[i] = -1;
			// depth-first post order; each edge then runs from a higher to a lower number,
			// back edges of cycles reversed
			void visit(int i)
			{
				if (post[i] != -1)
					return;
				post[i] = -2;
				foreach (Arrow a in nodes[i].OutgoingArrows)
				{
					int j = nodes.IndexOf(a.Destination);
					if (j >= 0 && !a.IgnoreLayout)
						visit(j);
				}
				byPost[done] = i;
				post[i] = done++;
			}
			for (int i = 0; i < n; i++)
				visit(i);
			List<(int from, int to, float w)> edges = new List<(int, int, float)>();
			foreach (Arrow a in chart.Arrows)
			{
				int o = nodes.IndexOf(a.Origin), d = nodes.IndexOf(a.Destination);
				if (o >= 0 && d >= 0 && o != d && !a.IgnoreLayout)
					edges.Add(post[o] > post[d] ? (o, d, a.Weight) : (d, o, a.Weight));
			}
			// longest path from the sources, then each node pulled up to its nearest successor
			for (int k = n - 1; k >= 0; k--)
				foreach (var e in edges)
					if (e.from == byPost[k])
						layer[e.to] = Math.Max(layer[e.to], layer[e.from] + 1);
			for (int k = 0; k < n; k++)
			{
				int min = int.MaxValue;
				foreach (var e in edges)
					if (e.from == byPost[k])
						min = Math.Min(min, layer[e.to] - 1);
				if (min < int.MaxValue)
					layer[byPost[k]] = min;
				count = Math.Max(count, layer[byPost[k]] + 1);
			}
			List<int>[] rows = new List<int>[count];
			for (int l = 0; l < count; l++)
				rows[l] = new List<int>();
			for (int k = n - 1; k >= 0; k--)
			{
				int u = byPost[k];
				pos[u] = rows[layer[u]].Count;
				rows[layer[u]].Add(u);
			}
			// barycentre sweeps, down and up in turn, weighted by the arrows' Weight
			for (int s = 0; s < 8; s++)
				for (int m = 0; m < count; m++)
				{
					int l = s % 2 == 0 ? m : count - 1 - m;
					int[] row = rows[l].ToArray();
					double[] keys = new double[row.Length];
					for (int j = 0; j < row.Length; j++)
					{
						double sw = 0, sp = 0;
						foreach (var e in edges)
						{
							int o = e.from == row[j] ? e.to : e.to == row[j] ? e.from : -1;
							if (o >= 0 && (s % 2 == 0 ? layer[o] < l : layer[o] > l))
							{
								sw += e.w;
								sp += e.w * pos[o];
							}
						}
						keys[j] = (sw > 0 ? sp / sw : pos[row[j]]) + j * 1e-6;
					}
					Array.Sort(keys, row);
					for (int j = 0; j < row.Length; j++)
						pos[row[j]] = j;
					rows[l] = new List<int>(row);
				}
			bool lr = orientation == Orientation.LeftToRight;
			int[] thick = new int[count], len = new int[count];
			int maxLen = 0;
			for (int l = 0; l < count; l++)
			{
				foreach (int u in rows[l])
				{
					Size z = nodes[u].BoundingRect.Size;
					thick[l] = Math.Max(thick[l], lr ? z.Width : z.Height);
					len[l] += (lr ? z.Height : z.Width) + nodeDistance;
				}
				maxLen = Math.Max(maxLen, len[l]);
			}
			Rectangle doc = chart.DocExtents;
			int along = (lr ? doc.Left : doc.Top) + xGap;
			for (int l = 0; l < count; l++)
			{
				int across = (lr ? doc.Top : doc.Left) + xGap + (maxLen - len[l]) / 2;
				foreach (int u in rows[l])
				{
					Size z = nodes[u].BoundingRect.Size;
					int p = along + (thick[l] - (lr ? z.Width : z.Height)) / 2;
					nodes[u].BoundingRect = new Rectangle(new Point(lr ? p : across, lr ? across : p), z);
					across += (lr ? z.Height : z.Width) + nodeDistance;
				}
				along += thick[l] + layerDistance;
			}
			foreach (Arrow a in chart.Arrows)
				if (!a.IgnoreLayout)
					a.route();
			foreach (Item item in chart.Items)
			{
				Arrow a = item as Arrow;
				Rectangle b = a != null ? Utilities.boundsOf(a.ControlPoints) : ((Node)item).BoundingRect;
				doc = Rectangle.Union(doc, new Rectangle(b.X, b.Y, b.Width + xGap, b.Height + xGap));
			}
			if (doc != chart.DocExtents)
				chart.DocExtents = doc;
			chart.Invalidate();
		}
	}
}

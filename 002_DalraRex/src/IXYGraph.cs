/*
 * Declares what a plotted graph offers: its properties, drawing onto a Graphics, a legend glyph
 * inside a given rectangle, and its data ranges.
 */
namespace DalraRex
{
	public interface IXYGraph
	{
		TGraphProperties GraphProperties
		{
			get;
		}
		void Draw(System.Drawing.Graphics buf);
		void DrawLegendGraphic(System.Drawing.Graphics buf,System.Drawing.Rectangle DrawRect);
		void MinMax(out double xmin,out double xmax,out double ymin,out double ymax);
	}

	public interface IXYZGraph : IXYGraph
	{
		/// <summary>
		/// Adds z limits as an overload, so implementers must still supply the four-value MinMax
		/// from IXYGraph.
		/// </summary>
		void MinMax(out double xmin,out double xmax,out double ymin,out double ymax,out double zmin,out double zmax);
	}
}

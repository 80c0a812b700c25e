/*
 * Builds, draws and hit-tests the indicator of a point-cloud access point in a host's 2D view. The
 * radii and label font sit in the static parameters class, so every indicator shares them.
 * BuildGeometry reads the radii into triangle meshes held by the instance. Render and RenderLabel
 * pass those meshes through the render interface, and Pick hands them to the picker. BuildGeometry
 * must run before Render, and the label rectangle exists only after RenderLabel has run, so until
 * a label is drawn Pick tests the disc alone.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Factory.Utils.PointCloud
{
    /// <summary>Draws meshes and text for an access-point indicator in the host's graphics.</summary>
    public interface IPointCloudAccessPointGraphicsGeometryRender
    {
        /// <summary>
        /// Turns a System.Drawing color into the color object that the host's DrawMesh and DrawText
        /// take; the geometry only passes the result back.
        /// </summary>
        object ConvertColor(Color color);

        /// <summary>
        /// dAlpha is the opacity: the geometry passes 0.4 for the disc, 0.6 for the label plate and
        /// the default 1 otherwise.
        /// </summary>
        void DrawMesh(object renderMesh, object color, double dAlpha = 1);

        void DrawText(string label, object color, double dxCenter = 0, double dyCenter = 0);

        /// <summary>
        /// The label's size in screen units; RenderLabel sizes the plate from it.
        /// </summary>
        Size CalculateTextExtent(string label);
    }

    /// <summary>Tells whether a point of the host lies in a mesh.</summary>
    public interface IPointCloudAccessPointGraphicsGeometryPicker
    {
        /// <summary>
        /// pickMesh is one of the flat triangle arrays built by the geometry; pickPoint is the
        /// host's own point type.
        /// </summary>
        bool PickInMesh(object pickMesh, object pickPoint);
    }

    /// <summary>The size of the indicator and the font of its label, shared by every indicator.</summary>
    public static class PointCloudAccessPointGraphicsGeometryParameters
    {
        public static double OuterRadius { get; private set; } = 15;

        public static double InnerRadius { get; private set; } = 7.5;

        public static Font LabelFont { get; } = new Font(FontFamily.GenericSansSerif, 9f);

        /// <summary>
        /// Changes the radii for every indicator at once. Meshes already built keep the old size
        /// until BuildGeometry runs again, while GetBounds reports the new radius immediately.
        /// </summary>
        public static void UpdateIndicator(double outerRadius, double innerRadius)
        {
            OuterRadius = outerRadius;
            InnerRadius = innerRadius;
        }

        public static Size CalculateTextExtent(string label)
        {
            // A null label is measured as the empty string, in the shared label font.
            return TextRenderer.MeasureText(label ?? string.Empty, LabelFont);
        }
    }

    /// <summary>
    /// The indicator of an access point in screen units around its centre (y up): a disc, a ring on
    /// its rim and a dot, with the scan's name on a plate to its right. A mesh is a list of
    /// triangles, each three points of two numbers; a host converts it to its own points.
    /// </summary>
    public class PointCloudAccessPointGraphicsGeometry
    {
        /// <summary>
        /// With 24 segments a circle mesh has 24 triangles (144 numbers) and a ring has 48
        /// triangles (288 numbers).
        /// </summary>
        private const int Segments = 24;
        /// <summary>
        /// The space between the disc and the plate, and between the plate's edges and the text on
        /// both sides.
        /// </summary>
        private const double LabelGap = 4;
        private static readonly Color s_fill = Color.FromArgb(0, 120, 215);
        private static readonly Color s_hovered = Color.FromArgb(255, 160, 0);

        public object OuterCircleMesh { get; private set; }

        private object RingMesh { get; set; }

        private object InnerCircleMesh { get; set; }

        public object LabelBackgroundMesh { get; private set; }

        /// <summary>
        /// A square whose side is twice the outer radius, around the centre; with the default
        /// radius 15 it spans -15 to 15 on both axes. The label plate is not included.
        /// </summary>
        public void GetBounds(out double xmin, out double ymin, out double xmax, out double ymax)
        {
            double r = PointCloudAccessPointGraphicsGeometryParameters.OuterRadius;
            xmin = -r;
            ymin = -r;
            xmax = r;
            ymax = r;
        }

        public void BuildGeometry()
        {
            double outer = PointCloudAccessPointGraphicsGeometryParameters.OuterRadius;
            double inner = PointCloudAccessPointGraphicsGeometryParameters.InnerRadius;
            OuterCircleMesh = BuildCircleMesh(0, 0, outer, Segments);
            // The ring is 2 units wide, inward from the outer radius: from 15 to 13 with the
            // defaults.
            RingMesh = BuildRingMesh(0, 0, outer, outer - 2, Segments);
            InnerCircleMesh = BuildCircleMesh(0, 0, inner, Segments);
        }

        public void Render(IPointCloudAccessPointGraphicsGeometryRender render, bool bHovered)
        {
            // The translucent disc is drawn first, then the white ring on its rim, then the opaque
            // dot; the disc and the dot share one color, which switches to the hover color when
            // hovered.
            object color = render.ConvertColor(bHovered ? s_hovered : s_fill);
            render.DrawMesh(OuterCircleMesh, color, 0.4);
            render.DrawMesh(RingMesh, render.ConvertColor(Color.White));
            render.DrawMesh(InnerCircleMesh, color);
        }

        public void RenderLabel(IPointCloudAccessPointGraphicsGeometryRender render, string label, bool bHovered)
        {
            // Worked example with the defaults: radius 15 and gap 4 give left = 19, and a label of
            // 50 by 14 gives a plate from x 19 to 77 (19 + 50 + 2 × 4) and from y -7 to 7, centred
            // vertically on the indicator.
            Size extent = render.CalculateTextExtent(label);
            double left = PointCloudAccessPointGraphicsGeometryParameters.OuterRadius + LabelGap;
            // The plate is rebuilt on every call and kept for Pick, so picking follows the label
            // drawn last.
            LabelBackgroundMesh = BuildLabelGroundMesh(left, -extent.Height / 2.0, left + extent.Width + 2 * LabelGap, extent.Height / 2.0);
            render.DrawMesh(LabelBackgroundMesh, render.ConvertColor(bHovered ? s_hovered : s_fill), 0.6);
            // The text starts one gap inside the plate (x 23 in the example), at half the text
            // height below the centre.
            render.DrawText(label, render.ConvertColor(Color.White), left + LabelGap, -extent.Height / 2.0);
        }

        public virtual bool Pick(IPointCloudAccessPointGraphicsGeometryPicker picker, object mousePoint)
        {
            // A null mesh counts as a miss, so an indicator can be picked only on the meshes that
            // have been built.
            return (OuterCircleMesh != null && picker.PickInMesh(OuterCircleMesh, mousePoint))
                || (LabelBackgroundMesh != null && picker.PickInMesh(LabelBackgroundMesh, mousePoint));
        }

        /// <summary>
        /// Fans triangles around the centre: each triangle is the centre plus two neighbouring rim
        /// points, so segment i spans rim indices i and i + 1.
        /// </summary>
        protected virtual object BuildCircleMesh(double dxCenter, double dyCenter, double dRadius, int iSegments)
        {
            var mesh = new List<double>();
            for (int i = 0; i < iSegments; i++)
            {
                mesh.AddRange(new[] { dxCenter, dyCenter });
                mesh.AddRange(Rim(dxCenter, dyCenter, dRadius, i, iSegments));
                mesh.AddRange(Rim(dxCenter, dyCenter, dRadius, i + 1, iSegments));
            }
            return mesh.ToArray();
        }

        /// <summary>
        /// Each segment is the quad between the outer and inner rims, split into the triangles (o0,
        /// o1, i0) and (i0, o1, i1), which share the o1 to i0 diagonal.
        /// </summary>
        protected virtual object BuildRingMesh(double dxCenter, double dyCenter, double dOuterRadius, double dInnerRadius, int iSegments)
        {
            var mesh = new List<double>();
            for (int i = 0; i < iSegments; i++)
            {
                double[] o0 = Rim(dxCenter, dyCenter, dOuterRadius, i, iSegments), o1 = Rim(dxCenter, dyCenter, dOuterRadius, i + 1, iSegments);
                double[] i0 = Rim(dxCenter, dyCenter, dInnerRadius, i, iSegments), i1 = Rim(dxCenter, dyCenter, dInnerRadius, i + 1, iSegments);
                mesh.AddRange(o0); mesh.AddRange(o1); mesh.AddRange(i0);
                mesh.AddRange(i0); mesh.AddRange(o1); mesh.AddRange(i1);
            }
            return mesh.ToArray();
        }

        protected virtual object BuildLabelGroundMesh(double dLeft, double dBottom, double dRight, double dTop)
        {
            // Two triangles, (left, bottom)-(right, bottom)-(right, top) and (left,
            // bottom)-(right, top)-(left, top), that together cover the rectangle.
            return new[] { dLeft, dBottom, dRight, dBottom, dRight, dTop, dLeft, dBottom, dRight, dTop, dLeft, dTop };
        }

        private static double[] Rim(double x, double y, double radius, int index, int segments)
        {
            // The angle is index/segments of a full turn, counter-clockwise from +x with y up. For
            // example, index 6 of 24 gives π/2 and the point (x, y + radius), and index 24 lands
            // on index 0, which closes the loop.
            double angle = 2 * Math.PI * index / segments;
            return new[] { x + radius * Math.Cos(angle), y + radius * Math.Sin(angle) };
        }
    }
}

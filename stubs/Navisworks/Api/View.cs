// Stand-in for Navisworks' view, viewpoint camera, picking, overlay graphics and tooltips.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Navisworks.Api.Interop;

namespace Autodesk.Navisworks.Api
{
    /// <summary>
    /// A perspective camera: where it stands, where it looks, which way is up and its vertical field
    /// of view.
    /// </summary>
    public class Viewpoint
    {
        internal Point3D Position { get; private set; } = new Point3D(0, 0, 100);

        internal Vector3D Direction { get; private set; } = new Vector3D(0, 0, -1);

        internal Vector3D Up { get; private set; } = new Vector3D(0, 1, 0);

        internal double FieldOfView { get; } = Math.PI / 4;

        public Viewpoint CreateCopy()
        {
            Viewpoint copy = new Viewpoint();
            copy.CopyFrom(this);
            return copy;
        }

        public void CopyFrom(Viewpoint viewpoint)
        {
            Position = viewpoint.Position;
            Direction = viewpoint.Direction;
            Up = viewpoint.Up;
        }

        /// <summary>
        /// Turns the camera, where it stands, to look along the direction.
        /// </summary>
        public void AlignDirection(Vector3D direction)
        {
            Direction = direction.Normalized();
        }

        public void AlignUp(Vector3D up)
        {
            Up = up.Normalized();
        }

        /// <summary>
        /// Moves the camera back along its direction until the box fills the view.
        /// </summary>
        public void ZoomBox(BoundingBox3D box)
        {
            double radius = Math.Max(Vector3D.Add(box.Max.ToVector3D(), box.Min.ToVector3D(), -1).Length / 2, 0.5);
            Position = Vector3D.Add(box.Center.ToVector3D(), Direction, -radius / Math.Sin(FieldOfView / 2)).ToPoint3D();
        }

        /// <summary>
        /// The up vector made square to the direction.
        /// </summary>
        internal static Vector3D Orthogonal(Vector3D up, Vector3D direction)
        {
            Vector3D d = direction.Normalized();
            return Vector3D.Add(up, d, -Vector3D.Dot(up, d)).Normalized();
        }
    }

    /// <summary>
    /// The document's view: a window of Width x Height pixels, y down from the top left, looking
    /// through the document's current viewpoint.
    /// </summary>
    public class View
    {
        private const int GripDistance = 5;
        private readonly Document m_document;

        internal View(Document document)
        {
            m_document = document;
        }

        public int Width { get; set; } = 800;

        public int Height { get; set; } = 600;

        private ViewRedrawRequests m_redrawRequests;

        public void RequestDelayedRedraw(ViewRedrawRequests requests)
        {
            m_redrawRequests |= requests;
        }

        /// <summary>
        /// The host's: the redraws asked for since it last looked.
        /// </summary>
        public ViewRedrawRequests TakeRedrawRequests()
        {
            ViewRedrawRequests requests = m_redrawRequests;
            m_redrawRequests = 0;
            return requests;
        }

        /// <summary>
        /// Where the point appears in the view; null when requireInFront and the point is not in front
        /// of the camera, or when clipToView and it falls outside the view.
        /// </summary>
        public ProjectionResult ProjectPoint(Point3D point, bool requireInFront, bool clipToView)
        {
            Viewpoint camera = m_document.CurrentViewpoint.Value;
            Vector3D direction = camera.Direction.Normalized();
            Vector3D up = Viewpoint.Orthogonal(camera.Up, direction);
            Vector3D right = Vector3D.Cross(direction, up);
            Vector3D v = Vector3D.Add(point.ToVector3D(), camera.Position.ToVector3D(), -1);
            double depth = Vector3D.Dot(v, direction);
            if (requireInFront && depth <= 1e-9)
            {
                return null;
            }
            double focal = Height / 2.0 / Math.Tan(camera.FieldOfView / 2);
            double x = Width / 2.0 + Vector3D.Dot(v, right) * focal / depth;
            double y = Height / 2.0 - Vector3D.Dot(v, up) * focal / depth;
            if (clipToView && (x < 0 || y < 0 || x > Width || y > Height))
            {
                return null;
            }
            return new ProjectionResult(x, y, depth);
        }

        /// <summary>
        /// The visible item with geometry whose box, as seen in the view, holds the point, nearest to
        /// the camera; null when there is none.
        /// </summary>
        public PickItemResult PickItemFromPoint(int x, int y)
        {
            bool nearCorner;
            return Pick(x, y, out nearCorner);
        }

        private PickItemResult Pick(int x, int y, out bool nearCorner)
        {
            nearCorner = false;
            PickItemResult nearest = null;
            double nearestDepth = double.MaxValue;
            foreach (ModelItem item in m_document.Models.RootItems.SelectMany(r => r.DescendantsAndSelf))
            {
                if (item.Geometry == null || item.IsHiddenOrInHidden)
                {
                    continue;
                }
                BoundingBox3D box = item.WorldBox;
                List<ProjectionResult> corners = box.Corners.Select(c => ProjectPoint(c, true, false)).ToList();
                if (corners.Any(c => c == null)
                    || x < corners.Min(c => c.X) || x > corners.Max(c => c.X) || y < corners.Min(c => c.Y) || y > corners.Max(c => c.Y))
                {
                    continue;
                }
                double depth = ProjectPoint(box.Center, true, false).Depth;
                if (depth < nearestDepth)
                {
                    nearestDepth = depth;
                    nearest = new PickItemResult(item);
                    nearCorner = corners.Any(c => Math.Abs(c.X - x) <= GripDistance && Math.Abs(c.Y - y) <= GripDistance);
                }
            }
            return nearest;
        }

        /// <summary>
        /// The host's: a click in the view that no input plug-in took. The grip-snap tool, when armed,
        /// picks the grip of the item clicked (a corner of its box within 5 pixels is a point grip, else
        /// an edge, a line grip) and invokes its GUI; the ground command, when armed, picks the surface
        /// of the item clicked and invokes its GUI; else the select tool makes the item clicked the
        /// selection.
        /// </summary>
        public void Click(int x, int y)
        {
            bool nearCorner;
            PickItemResult picked = Pick(x, y, out nearCorner);
            if (LcFcGripSnapManager.GetInstance().IsInGripSnap())
            {
                if (picked != null) LcFcGripSnapManager.GetInstance().Pick(nearCorner, x, y);
            }
            else if (LcFcGroundCommandManager.GetInstance().IsInGroundCommand())
            {
                if (picked != null) LcFcGroundCommandManager.GetInstance().Pick(x, y);
            }
            else if (m_document.Tool.Value == Tool.Select)
            {
                m_document.CurrentSelection.Clear();
                if (picked != null) m_document.CurrentSelection.Add(picked.ModelItem);
            }
        }
    }

    [Flags]
    public enum ViewRedrawRequests
    {
        OverlayRender = 1,
        /// <summary>The same request as OverlayRender.</summary>
        Overlay = OverlayRender,
        All = 3
    }

    public class PickItemResult
    {
        internal PickItemResult(ModelItem item)
        {
            ModelItem = item;
        }

        public ModelItem ModelItem { get; }
    }

    public class ProjectionResult
    {
        internal ProjectionResult(double x, double y, double depth)
        {
            X = x;
            Y = y;
            Depth = depth;
        }

        public double X { get; }

        public double Y { get; }

        internal double Depth { get; }
    }

    public class Color
    {
        public Color(double r, double g, double b)
        {
            R = r;
            G = g;
            B = b;
        }

        public double R { get; }

        public double G { get; }

        public double B { get; }
    }

    public class TextFontInfo
    {
        public TextFontInfo(string faceName, int height, int weight, bool italic, bool underline)
        {
            FaceName = faceName;
            Height = height;
        }

        public string FaceName { get; }

        public int Height { get; }
    }

    /// <summary>
    /// The overlay drawing of a view. The stand-in draws nothing: it records each call, one line each,
    /// for the host to show.
    /// </summary>
    public class Graphics
    {
        public IList<string> Calls { get; } = new List<string>();

        public void Color(Color color, double alpha)
        {
            Record("Color", color.R, color.G, color.B, alpha);
        }

        public void Triangle(Point2D first, Point2D second, Point2D third, bool filled)
        {
            Record(filled ? "Triangle filled" : "Triangle", first.X, first.Y, second.X, second.Y, third.X, third.Y);
        }

        public void Text2D(TextFontInfo font, string text, Point2D position, int horizontalAlignment, int verticalAlignment)
        {
            Record("Text2D '" + text + "' " + font.FaceName + " " + font.Height, position.X, position.Y);
        }

        private void Record(string call, params double[] values)
        {
            Calls.Add(call + " " + string.Join(" ", values.Select(v => v.ToString("0.##", CultureInfo.InvariantCulture))));
        }
    }

    [Flags]
    public enum KeyModifiers
    {
        None = 0,
        Shift = 1,
        Control = 2,
        Alt = 4
    }

    public class TooltipResult
    {
        public ulong Id { get; set; }

        public string DisplayName { get; set; }
    }
}

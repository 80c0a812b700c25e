// Stand-in for Inventor's part and assembly definitions (ComponentDefinition, work planes and points, planar sketches).
using System.Collections.Generic;

namespace Inventor
{
    /// <summary>
    /// The origin of a part or assembly: the work planes YZ, XZ, XY (indexed from 1), the center
    /// point, and the sketches made on the planes.
    /// </summary>
    public class ComponentDefinition
    {
        public WorkPlanes WorkPlanes { get; } = new WorkPlanes();

        public WorkPoints WorkPoints { get; } = new WorkPoints();

        public PlanarSketches Sketches { get; } = new PlanarSketches();
    }

    public class PartComponentDefinition : ComponentDefinition
    {
    }

    public class AssemblyComponentDefinition : ComponentDefinition
    {
    }

    public class WorkPlane
    {
        internal WorkPlane(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class WorkPlanes
    {
        private readonly WorkPlane[] m_planes = { new WorkPlane("YZ Plane"), new WorkPlane("XZ Plane"), new WorkPlane("XY Plane") };

        public WorkPlane this[int index]
        {
            get { return m_planes[index - 1]; }
        }
    }

    public class WorkPoint
    {
        internal WorkPoint(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class WorkPoints
    {
        private readonly WorkPoint[] m_points = { new WorkPoint("Center Point") };

        public int Count
        {
            get { return m_points.Length; }
        }

        public WorkPoint this[int index]
        {
            get { return m_points[index - 1]; }
        }
    }

    public class PlanarSketches
    {
        private readonly List<PlanarSketch> m_sketches = new List<PlanarSketch>();

        public PlanarSketch Add(object planarEntity)
        {
            PlanarSketch sketch = new PlanarSketch(planarEntity);
            m_sketches.Add(sketch);
            return sketch;
        }
    }

    public class PlanarSketch
    {
        internal PlanarSketch(object planarEntity)
        {
            PlanarEntity = planarEntity;
        }

        public object PlanarEntity { get; }

        /// <summary>
        /// The entities projected into the sketch, in order.
        /// </summary>
        public List<object> ProjectedEntities { get; } = new List<object>();

        public object AddByProjectingEntity(object entity)
        {
            ProjectedEntities.Add(entity);
            return entity;
        }
    }
}

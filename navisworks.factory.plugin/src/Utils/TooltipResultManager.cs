/*
 * Keeps a single shared TooltipResult for each TooltipResultId. When the singleton is constructed,
 * reflection enumerates the public static fields of TooltipResultId and registers a result for
 * each. Adding a new static id field therefore makes it available with no other change. Looking up
 * an id that was not registered throws ArgumentException.
 */
using Autodesk.Navisworks.Api;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace navisworks.factory.plugin.Utils
{
    /// <summary>
    /// These are use for user defined Tooltip Id. If you want to add a new Id, just create a 
    /// static TooltipResultId in this class.
    /// </summary>
    public class TooltipResultId
    {
        /// <summary>
        /// The private constructor means the static fields below are the only instances. With no
        /// Equals override, dictionary keys compare by reference, and only these instances can be
        /// found.
        /// </summary>
        private TooltipResultId(ulong id)
        {
            Id = id;
        }

        public static TooltipResultId kNoTooltip = new TooltipResultId(0);
        public static TooltipResultId kPointCloudAccessPointTooltip = new TooltipResultId(1);

        public ulong Id { get; private set; }
    };

    public sealed class TooltipResultManager
    {
        /// <summary>
        /// Built during type initialization, so the stock tooltips exist before Instance is first
        /// read.
        /// </summary>
        private static readonly TooltipResultManager instance = new TooltipResultManager();

        private IDictionary<TooltipResultId, TooltipResult> m_tooltipList = new Dictionary<TooltipResultId, TooltipResult>();

        private TooltipResultManager()
        {
            BuildStockTooltips();
        }

        public static TooltipResultManager Instance
        {
            get
            {
                return instance;
            }
        }

        private void BuildStockTooltips()
        {
            // Every public static field of TooltipResultId is read as an id. A field of another
            // type would be cast to null through "as" and then passed as a dictionary key.
            FieldInfo[] idList = typeof(TooltipResultId).GetFields(BindingFlags.Public | BindingFlags.Static);
            foreach (FieldInfo id in idList)
            {
                CreateTooltipResult(id.GetValue(null) as TooltipResultId);
            }
        }

        private void CreateTooltipResult(TooltipResultId id)
        {
            if (!m_tooltipList.ContainsKey(id))
            {
                // Each result carries the numeric Id of its key; for example,
                // kPointCloudAccessPointTooltip maps to a result with Id 1.
                m_tooltipList[id] = new TooltipResult() { Id = id.Id };
            }
        }

        public TooltipResult GetTooltipResult(TooltipResultId id)
        {
            if (m_tooltipList.ContainsKey(id))
            {
                return m_tooltipList[id];
            }

            throw new ArgumentException("Please define your own id in TooltipResultId enum.");
        }

        public TooltipResult NoTooltipResult
        {
            get
            {
                // Maps to the result with Id 0.
                return GetTooltipResult(TooltipResultId.kNoTooltip);
            }
        }
    }
}

/*
 * Represents a file as a node in a reference tree. Each node holds a local path, a primary or
 * linked flag and a file type, and points to child nodes through ManagedFileReference entries. The
 * static helpers flatten one or more trees into path arrays or path-keyed dictionaries by a
 * depth-first walk that visits a parent before its children. A path already collected is not
 * walked again, which removes duplicates and also ends the walk on reference cycles. When two
 * nodes share a path, the first one reached is kept.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Autodesk.Factory.FileManagementSystem.Common
{
    public class ManagedFileNode
    {
        /// <summary>
        /// Created with the node and exposed only through the read-only Children property, so
        /// callers add references to this collection rather than replace it.
        /// </summary>
        private Collection<ManagedFileReference> m_children = new Collection<ManagedFileReference>();

        /// <summary>
        /// Defaults mark a node primary and Normal; the reference provider later overwrites
        /// IsPrimary for every node in a collected tree.
        /// </summary>
        public ManagedFileNode()
        {
            this.IsPrimary = true;
            this.FactoryFileType = FactoryFileType.Normal;
        }

        public String LocalFilePath
        {
            get;
            set;
        }
        /// <summary>
        /// Indicate current file node is primary or linked
        /// </summary>
        public bool IsPrimary
        {
            get;
            set;
        }

        public FactoryFileType FactoryFileType
        {
            get;
            set;
        }

        public Collection<ManagedFileReference> Children
        {
            get
            {
                return m_children;
            }
        }

        /// <summary>
        /// Collect all related file path in the ManagedFileNode tree and return them as an array
        /// </summary>
        /// <param name="rootNode"></param>
        /// <returns></returns>
        public static string[] GetAllRelatedFilePaths(ManagedFileNode rootNode)
        {
            List<string> allRelatedFilePaths = new List<string>();
            RecursiveCollect(rootNode, allRelatedFilePaths);
            return allRelatedFilePaths.ToArray();
        }
        /// <summary>
        /// Merges the trees in order. A path found in several trees appears once, at its first
        /// position, with case-sensitive comparison.
        /// </summary>
        public static string[] GetAllRelatedFilePaths(ManagedFileNode[] rootNodes)
        {
            List<string> allRelatedFilePaths = new List<string>();
            foreach (var rootNode in rootNodes)
            {
                foreach (var fp in GetAllRelatedFilePaths(rootNode))
                {
                    if(!allRelatedFilePaths.Contains(fp))
                    {
                        allRelatedFilePaths.Add(fp);
                    }
                }
            }
            return allRelatedFilePaths.ToArray();
        }

        /// <summary>
        /// Collect all related file nodes in the ManagedFileNode tree and return the recursived dictionray
        /// </summary>
        /// <param name="rootNode"></param>
        /// <returns></returns>
        public static Dictionary<string, ManagedFileNode> GetAllRelatedFileNodes(ManagedFileNode rootNode)
        {
            Dictionary<string, ManagedFileNode> allRelatedFileNodes = new Dictionary<string, ManagedFileNode>();
            RecursiveCollect(rootNode, allRelatedFileNodes);
            return allRelatedFileNodes;
        }
        /// <summary>
        /// The trees share one dictionary, so a path reached in an earlier tree is not walked again
        /// in a later one.
        /// </summary>
        public static Dictionary<string, ManagedFileNode> GetAllRelatedFileNodes(ManagedFileNode[] rootNodes)
        {
            Dictionary<string, ManagedFileNode> allRelatedFileNodes = new Dictionary<string, ManagedFileNode>();
            foreach (var rootNode in rootNodes)
            {
                RecursiveCollect(rootNode, allRelatedFileNodes);
            }
            return allRelatedFileNodes;
        }

        /// <summary>
        /// Convert a set of file node to a set of path, remove any duplication
        /// </summary>
        /// <param name="nodes"></param>
        public static string[] ConvertToPathList(IEnumerable<ManagedFileNode> nodes)
        {
            // Null or empty input gives an empty array. Only the listed nodes are used, not their
            // children, and duplicates are removed case-sensitively while first order is kept.
            List<string> allPaths = new List<string>();
            if(nodes == null || nodes.Count() <= 0)
            {
                return allPaths.ToArray();
            }
            foreach (var node in nodes)
            {
                if(!allPaths.Contains(node.LocalFilePath))
                {
                    allPaths.Add(node.LocalFilePath);
                }
            }
            return allPaths.ToArray();
        }

        /// <summary>
        /// Returns the dictionary's value collection, one node per distinct path across all the
        /// trees.
        /// </summary>
        public static IEnumerable<ManagedFileNode> GetAllRelatedFileNodesList(ManagedFileNode[] rootNodes)
        {
            return GetAllRelatedFileNodes(rootNodes).Values;
        }

        /// <summary>
        /// Each child reference must have a ChildNode, because the next call reads that node's
        /// LocalFilePath first.
        /// </summary>
        private static void RecursiveCollect(ManagedFileNode parentNode, List<string> allRelatedFilePaths)
        {
            // Example: A references B and C, and C references A and B. The walk yields A, B, C and
            // stops at the second A and the second B.
            if (allRelatedFilePaths.Contains(parentNode.LocalFilePath))
            {
                return;
            }
            allRelatedFilePaths.Add(parentNode.LocalFilePath);

            foreach (ManagedFileReference fileReference in parentNode.Children)
            {
                RecursiveCollect(fileReference.ChildNode, allRelatedFilePaths);
            }
        }

        /// <summary>
        /// LocalFilePath must not be null here, because Dictionary keys cannot be null. Keys use
        /// default string equality, so paths that differ only in case get separate entries.
        /// </summary>
        private static void RecursiveCollect(ManagedFileNode parentNode, Dictionary<string, ManagedFileNode> allRelatedFileNodes)
        {
            if (allRelatedFileNodes.ContainsKey(parentNode.LocalFilePath))
            {
                return;
            }
            allRelatedFileNodes.Add(parentNode.LocalFilePath, parentNode);

            foreach (ManagedFileReference fileReference in parentNode.Children)
            {
                RecursiveCollect(fileReference.ChildNode, allRelatedFileNodes);
            }
        }
    }
}

// Stand-in for Navisworks' search (Search, SearchCondition): finds the items whose properties match.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Navisworks.Api
{
    public class Search
    {
        public List<SearchCondition> SearchConditions { get; } = new List<SearchCondition>();

        public SearchSelection Selection { get; } = new SearchSelection();

        public SearchLocations Locations { get; set; }

        /// <summary>
        /// When set, the items below a match are not searched.
        /// </summary>
        public bool PruneBelowMatch { get; set; }

        /// <summary>
        /// The items, from the selection and below it, that meet every condition; hidden items and
        /// those below them are skipped when skipHidden.
        /// </summary>
        public ModelItemCollection FindAll(Document document, bool skipHidden)
        {
            ModelItemCollection found = new ModelItemCollection();
            IEnumerable<ModelItem> start = Selection.All ? document.Models.RootItems : Selection.SelectedItems;
            foreach (ModelItem item in start)
            {
                Find(item, skipHidden, found);
            }
            return found;
        }

        private void Find(ModelItem item, bool skipHidden, ModelItemCollection found)
        {
            if (skipHidden && item.IsHidden)
            {
                return;
            }
            bool match = SearchConditions.All(c => c.Matches(item));
            if (match)
            {
                found.Add(item);
            }
            if (!(match && PruneBelowMatch))
            {
                foreach (ModelItem child in item.Children)
                {
                    Find(child, skipHidden, found);
                }
            }
        }
    }

    public class SearchSelection
    {
        internal bool All { get; private set; }

        internal ModelItemCollection SelectedItems { get; } = new ModelItemCollection();

        /// <summary>
        /// Searches the whole document.
        /// </summary>
        public void SelectAll()
        {
            All = true;
        }
    }

    public enum SearchLocations
    {
        DescendantsAndSelf
    }

    public class SearchCondition
    {
        private readonly string m_categoryName;
        private readonly string m_propertyName;
        private readonly VariantData m_value;

        private SearchCondition(string categoryName, string propertyName, VariantData value)
        {
            m_categoryName = categoryName;
            m_propertyName = propertyName;
            m_value = value;
        }

        /// <summary>
        /// Items that have the property, by the internal names of category and property.
        /// </summary>
        public static SearchCondition HasPropertyByName(string categoryName, string propertyName)
        {
            return new SearchCondition(categoryName, propertyName, null);
        }

        /// <summary>
        /// Items whose property holds the value.
        /// </summary>
        public SearchCondition EqualValue(VariantData value)
        {
            return new SearchCondition(m_categoryName, m_propertyName, value);
        }

        internal bool Matches(ModelItem item)
        {
            DataProperty property = item.PropertyCategories.Where(c => c.Name == m_categoryName)
                .SelectMany(c => c.Properties).FirstOrDefault(p => p.Name == m_propertyName);
            return property != null && (m_value == null || m_value.Equals(property.Value));
        }
    }
}

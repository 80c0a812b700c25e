// Stand-in for Navisworks' COM API and its bridge (Autodesk.Navisworks.Api.ComApi, Autodesk.Navisworks.Api.Interop.ComApi): user-defined property categories, selection deletion.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Navisworks.Api.Interop.ComApi;

namespace Autodesk.Navisworks.Api.ComApi
{
    public static class ComApiBridge
    {
        /// <summary>
        /// The COM state of the active document.
        /// </summary>
        public static InwOpState10 State { get; } = new InwOpState10();

        public static InwOaPath ToInwOaPath(ModelItem item)
        {
            return new InwOaPath(item);
        }
    }
}

namespace Autodesk.Navisworks.Api.Interop.ComApi
{
    public enum nwEObjectType
    {
        eObjectType_nwOaPropertyVec,
        eObjectType_nwOaProperty
    }

    public class InwOpState10
    {
        internal InwOpState10()
        {
        }

        /// <summary>
        /// The property node of the item the path leads to. The stand-in has one for every item.
        /// </summary>
        public object GetGUIPropertyNode(InwOaPath path, bool create)
        {
            return new InwGUIPropertyNode2(path.Item);
        }

        /// <summary>
        /// Here arg1 and arg2 are ignored, and every type except the property vector gives a plain
        /// property. The COM object factory creates many other object types.
        /// </summary>
        public object ObjectFactory(nwEObjectType objectType, object arg1 = null, object arg2 = null)
        {
            return objectType == nwEObjectType.eObjectType_nwOaPropertyVec ? (object)new InwOaPropertyVec() : new InwOaProperty();
        }

        /// <summary>
        /// Removes from the active document the models (files) that hold a selected item.
        /// </summary>
        public void DeleteSelectedFiles()
        {
            Document document = Application.ActiveDocument;
            List<Model> models = document.CurrentSelection.SelectedItems.Select(i => i.Model).Where(m => m != null).Distinct().ToList();
            foreach (Model model in models)
            {
                document.Models.Remove(model);
            }
            document.CurrentSelection.Clear();
            document.Models.OnCollectionChanged();
        }

        /// <summary>
        /// The stand-in keeps no selection sets.
        /// </summary>
        public InwSelectionSetExColl SelectionSetsEx()
        {
            return new InwSelectionSetExColl();
        }
    }

    public class InwOaPath
    {
        internal InwOaPath(ModelItem item)
        {
            Item = item;
        }

        internal ModelItem Item { get; }
    }

    public class InwSelectionSetExColl : IEnumerable
    {
        public IEnumerator GetEnumerator()
        {
            yield break;
        }
    }

    /// <summary>
    /// The property categories of an item; the user-defined ones can be written and removed, counted
    /// from 1 among the user-defined ones.
    /// </summary>
    public class InwGUIPropertyNode2
    {
        private readonly ModelItem m_item;

        internal InwGUIPropertyNode2(ModelItem item)
        {
            m_item = item;
        }

        public InwGUIAttributesColl GUIAttributes()
        {
            return new InwGUIAttributesColl(m_item.PropertyCategories.Select(c => new InwGUIAttribute2(c)).ToList());
        }

        public void RemoveUserDefined(int index)
        {
            m_item.Categories.Remove(UserDefined(index));
            Changed();
        }

        /// <summary>
        /// Index 0 adds a user-defined category; another index replaces that user-defined category.
        /// </summary>
        public void SetUserDefined(int index, string userName, string internalName, InwOaPropertyVec properties)
        {
            PropertyCategory category = new PropertyCategory(internalName, userName, true,
                properties.Properties().Select(p => new DataProperty(p.name, p.UserName ?? p.name, VariantData.FromObject(p.value))));
            if (index == 0)
            {
                m_item.Categories.Add(category);
            }
            else
            {
                m_item.Categories[m_item.Categories.IndexOf(UserDefined(index))] = category;
            }
            Changed();
        }

        private PropertyCategory UserDefined(int index)
        {
            return m_item.Categories.Where(c => c.UserDefined).ElementAt(index - 1);
        }

        private void Changed()
        {
            m_item.Model?.Document?.Models.OnModelItemPropertiesChanged();
        }
    }

    public class InwGUIAttributesColl : IEnumerable<InwGUIAttribute2>
    {
        private readonly IList<InwGUIAttribute2> m_attributes;

        internal InwGUIAttributesColl(IList<InwGUIAttribute2> attributes)
        {
            m_attributes = attributes;
        }

        public int Count
        {
            get { return m_attributes.Count; }
        }

        /// <summary>
        /// Counted from 1.
        /// </summary>
        public InwGUIAttribute2 this[int index]
        {
            get { return m_attributes[index - 1]; }
        }

        public IEnumerator<InwGUIAttribute2> GetEnumerator()
        {
            return m_attributes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class InwGUIAttribute2
    {
        private readonly PropertyCategory m_category;

        internal InwGUIAttribute2(PropertyCategory category)
        {
            m_category = category;
        }

        public bool UserDefined
        {
            get { return m_category.UserDefined; }
        }

        public string ClassName
        {
            get { return m_category.Name; }
        }

        public string ClassUserName
        {
            get { return m_category.DisplayName; }
        }

        public IEnumerable<InwOaProperty> Properties()
        {
            return m_category.Properties.Select(p => new InwOaProperty { name = p.Name, UserName = p.DisplayName, value = p.Value.Value }).ToList();
        }
    }

    public class InwOaPropertyVec
    {
        private readonly List<InwOaProperty> m_properties = new List<InwOaProperty>();

        public List<InwOaProperty> Properties()
        {
            return m_properties;
        }
    }

    public class InwOaProperty
    {
        public string name { get; set; }

        public string UserName { get; set; }

        public object value { get; set; }
    }
}

/*
 * Puts a factory model's layout collections into a fixed order by sorting them in place: entities
 * by entity id, and properties, parameters and property groups by name or invariant name.
 * NormalizeObjectStructure sorts the layout lists and hands each asset instance to
 * NormalizeInstance, which in turn hands each property group to NormalizePropertyGroup. The same
 * model instance is returned, changed in place, and null collections are skipped by Sort and
 * SafeForEach.
 */
namespace Autodesk.Factory.DataManagement.Util
{    
   using System.Collections.Generic;
   using System.Linq;
   using Autodesk.Factory.Core.Data.FactoryDataModel;
   using Autodesk.Factory.Core.Data.FactoryDataModel.Entities;
   using Autodesk.Factory.Core.Utilities;
   
   internal static class FactoryModelStructureNormalizer
   {
      internal static FactoryModel NormalizeObjectStructure(FactoryModel model)
      {
         // A null LayoutDomain leaves the model untouched, while a domain of another type makes
         // the cast throw InvalidCastException.
         FactoryLayoutModel layout = (FactoryLayoutModel)model.LayoutDomain;
         if (layout != null)
         {
            // Collections not guaranteed to end up in a deterministic order
            Sort(layout.AssetInstanceList, CompareEntities);
            Sort(layout.DWGUnderlayInstanceList, CompareEntities);
            Sort(layout.FactoryFloorList, CompareEntities);
            Sort(layout.FactoryLayerList, CompareEntities);
            Sort(layout.PointCloudInstanceList, CompareEntities);
            Sort(layout.SublayoutInstanceList, CompareEntities);
            Sort(layout.SublayoutInstanceList, CompareEntities);

            Sort(layout.DomainProperties, (Property x, Property y) => CompareStrings(x.InvariantName, y.InvariantName));

            // Drill down into asset instances
            SafeForEach(layout.AssetInstanceList, NormalizeInstance);
         }

         return model;
      }

      private static void NormalizeInstance(FactoryAssetInstanceModel inst)
      {
         // Collections not guaranteed to end up in a deterministic order
         Sort(inst.ChildIDs, CompareStrings);
         // Groups are sorted before they are visited, and each group's own properties are then
         // sorted in NormalizePropertyGroup.
         Sort(inst.InstanceProperties.InstancePropertyGroups, (PropertyGroup x, PropertyGroup y) => CompareStrings(x.InvariantName, y.InvariantName));

         // Drill down into instance property groups
         SafeForEach(inst.InstanceProperties.InstancePropertyGroups, NormalizePropertyGroup);

         // Key parameter and non-key parameter lists not guaranteed to end up in a deterministic order
         Sort(inst.KeyParameterList, (AssetKeyParameter x, AssetKeyParameter y) => CompareStrings(x.Name, y.Name));
         Sort(inst.NonKeyParameterList, (AssetKeyParameter x, AssetKeyParameter y) => CompareStrings(x.Name, y.Name));
      }

      private static void NormalizePropertyGroup(PropertyGroup group)
      {
         // Properties is copied out to a list so it can be sorted, then rebuilt as a new
         // Collection in that order. When Properties is null the group is left as it is, and an
         // empty one becomes a new empty collection.
         List<Property> properties = group.Properties?.ToList();
         Sort(properties, (Property x, Property y) => CompareStrings(x.InvariantName, y.InvariantName));
         if (properties != null)
         {
            group.Properties = new System.Collections.ObjectModel.Collection<Property>();
            foreach (Property pp in properties)
            {
               group.Properties.Add(pp);
            }
         }
      }

      private static void SafeForEach<TObject>(IEnumerable<TObject> objects, System.Action<TObject> doWork)
      {
         if (objects != null)
         {
            foreach (TObject o in objects)
            {
               doWork(o);
            }
         }
      }

      private static void Sort<TObject>(List<TObject> objects, System.Comparison<TObject> compare)
      {
         if (objects != null)
         {
            objects.Sort(compare);
         }
      }

      private static int CompareEntities(FactoryEntity x, FactoryEntity y)
      {
         // string.CompareTo compares culture-sensitively under the current culture, and a null
         // EntityId on x throws NullReferenceException.
         return x.EntityId.CompareTo(y.EntityId);
      }

      private static int CompareStrings(string x, string y)
      {
         return x.CompareTo(y);
      }
   }
}

/*
 * Recreates a missing layout CAD file from a template embedded in this assembly, but only when the
 * layout's data file exists. GenerateCADFile picks the template by extension and, for .dwg and
 * .iam, by the unit type that GetUnitType reads from the stored factory model through
 * DataManagementSystem. GenerateFileFromResource then copies that embedded resource to the target
 * path.
 */
namespace Autodesk.Factory.DataManagement
{
   using System.IO;
   using System.Reflection;
   using Autodesk.Factory.Core.Data.FactoryDataModel;
   using Autodesk.Factory.Core.Misc;
   using Autodesk.Factory.Core.Utilities;
   using Autodesk.Factory.FileManagementSystem.Common;

   /// <summary>
   /// Decides what file to generate then generates from resources.
   /// </summary>
   public static class FileGenerator
   {
#pragma warning disable
      /// <summary>
      /// Extensions are compared with Path.GetExtension, which includes the leading dot; the file
      /// names are the embedded templates appended to the resource prefix.
      /// </summary>
      private const string dwgExt = ".dwg";
      private const string invExt = ".iam";
      private const string nwfExt = ".nwf";
      private const string paExt = ".adskfpa";
      private const string dwgMetric = "Factory Layout (mm).dwg";
      private const string dwgImperial = "Factory Layout (in).dwg";
      private const string invMetric = "Factory Layout (mm).iam";
      private const string invImperial = "Factory Layout (in).iam";
      private const string nwfFile = "Factory Layout.nwf";
      private const string nwcFile = "FactoryDesignData.nwc";
#pragma warning restore
      
      /// <summary>
      /// Generates the CAD file if it's missing.
      /// </summary>
      /// <param name="cadFilePath">Path to the CAD file.</param>
      public static void GenerateCADFile(string cadFilePath)
      {
         string dataFilePath = FactoryFileManagementSystem.GetDataFilePath(cadFilePath);

         // A layout is regenerated only when its CAD file is absent and its data file exists, so
         // an existing CAD file is never overwritten here.
         if (File.Exists(cadFilePath) || !File.Exists(dataFilePath))
         {
            return;
         }

         string fileToExtract = string.Empty;
         // The match is exact and case-sensitive, so .DWG or any unlisted extension leaves
         // fileToExtract empty and the resource lookup is still attempted with that name.
         switch (Path.GetExtension(cadFilePath))
         {
            case dwgExt:
               if (GetUnitType(cadFilePath) != UnitType.Metric)
               {
                  fileToExtract = dwgImperial;
               }
               else
               {
                  fileToExtract = dwgMetric;
               }

               break;
            case invExt:
               if (GetUnitType(cadFilePath) == UnitType.Metric)
               {
                  fileToExtract = invMetric;
               }
               else
               {
                  fileToExtract = invImperial;
               }

               break;
            case nwfExt:
               fileToExtract = nwfFile;
               break;
         }

         GenerateFileFromResource(cadFilePath, fileToExtract);
      }

      public static UnitType GetUnitType(string layoutFilePath)
      {
         var layoutUnitType = UnitType.Metric;
         // Throws ArgumentOutOfRangeException for a blank path or one no data management system
         // can handle; a null model or an unparsable DocumentUnit yields Metric.
         FactoryModel fm = DataManagementSystem.GetFactoryModelForLayout(layoutFilePath);
         if (fm != null)
         {
            if (!System.Enum.TryParse(((FactoryLayoutModel)fm.LayoutDomain).DocumentUnit, out LengthUnit lengthUnit))
            {
               return layoutUnitType;
            }
            
            // Feet, Inch, Mil and Yard map to Imperial and every other unit to Metric; for
            // example, DocumentUnit "Inch" gives Imperial, so a .dwg target gets Factory Layout
            // (in).dwg.
            switch (lengthUnit)
            {
               case LengthUnit.Feet:
               case LengthUnit.Inch:
               case LengthUnit.Mil:
               case LengthUnit.Yard:
                  layoutUnitType = UnitType.Imperial;
                  break;
               default:
                  layoutUnitType = UnitType.Metric;
                  break;
            }
         }

         return layoutUnitType;
      }

      private static void GenerateFileFromResource(string fullPath, string resName)
      {
         // A null stream means no resource with that name exists, and this is reported as
         // InvalidDataException.
         Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream($"Autodesk.Factory.DataManagement.Resources.{resName}");
         if (stream == null)
         {
            throw new InvalidDataException();
         }

         // File.Create replaces any file at the path, and the whole resource is buffered in one
         // array sized to the stream length.
         using (FileStream fileStream = File.Create(fullPath, (int)stream.Length))
         {
            var bytes = new byte[stream.Length];
            stream.Read(bytes, 0, bytes.Length);
            fileStream.Write(bytes, 0, bytes.Length);
         }
      }
   }
}

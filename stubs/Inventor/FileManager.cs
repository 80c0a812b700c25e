// Stand-in for Inventor's FileManager: templates and the representations recorded in a file.
using System.IO;
using System.Linq;

namespace Inventor
{
    public enum SystemOfMeasureEnum
    {
        kDefaultSystemOfMeasure
    }

    public enum DraftingStandardEnum
    {
        kDefault_DraftingStandard
    }

    public class FileManager
    {
        /// <summary>
        /// The standard template of the document type in the Templates folder beside the stand-in.
        /// </summary>
        public string GetTemplateFile(DocumentTypeEnum documentType, SystemOfMeasureEnum systemOfMeasure, DraftingStandardEnum draftingStandard)
        {
            // Ignores systemOfMeasure and draftingStandard, which Inventor uses to pick the
            // template, and gives every document type other than assembly the part template.
            string extension = documentType == DocumentTypeEnum.kAssemblyDocumentObject ? ".iam" : ".ipt";
            return Path.Combine(Path.GetDirectoryName(typeof(FileManager).Assembly.Location), "Templates", "Standard" + extension);
        }

        public string[] GetDesignViewRepresentations(string fullDocumentName)
        {
            return GetRepresentations(fullDocumentName, "DesignView");
        }

        public string[] GetPositionalRepresentations(string fullDocumentName)
        {
            return GetRepresentations(fullDocumentName, "Positional");
        }

        public string[] GetLevelOfDetailRepresentations(string fullDocumentName)
        {
            return GetRepresentations(fullDocumentName, "LevelOfDetail");
        }

        private static string[] GetRepresentations(string fullDocumentName, string kind)
        {
            return DocumentContent.Load(fullDocumentName).Elements(kind).Select(e => (string)e.Attribute("Name")).ToArray();
        }
    }
}

/*
 * Holds a demo model folder and two file names as mutable static fields, and the path properties
 * combine them on each read, so changing the folder redirects both paths.
 */
using Autodesk.Navisworks.Api;
using Autodesk.Factory.Core.AssetService.Objects;
using System.IO;

namespace navisworks.factory.plugin.Utils
{
    public class DemoHelper
    {
        public static string demoModelFolder = @"C:\Temp";
        public static string xmlModel        = "FDSmodel.fdslayout";
        public static string dwgModel        = "FDSmodel.dwg";

        public static string xmlModelPath
        {
            get { return Path.Combine(demoModelFolder, xmlModel); }
        }

        public static string dwgModelPath
        {
            get { return Path.Combine(demoModelFolder, dwgModel); }
        }

    }
}

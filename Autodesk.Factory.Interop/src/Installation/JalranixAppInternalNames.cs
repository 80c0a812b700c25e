/*
 * String keys for Autodesk products, passed to ProductInstallation to look up installs.
 * NavisworksAutomation, for example, uses NavisworksManage and then NavisworksSimulate to find the
 * Navisworks executable.
 */
namespace Autodesk.Factory.Interop.Installation
{
    /// <summary>
    /// A list of internal names of the most popular Autodesk Apps.
    /// </summary>
    public static class JalranixAppInternalNames
    {
        /// <summary>
        /// A C# identifier cannot begin with a digit, hence the leading underscore; the value
        /// itself has none.
        /// </summary>
        public const string _3dsMaxDesign = "3dsMaxDesign";
        public const string AutoCAD = "AutoCAD";
        public const string AutoCADArchitecture = "AutoCADArchitecture";
        public const string AutoCADMechanical = "AutoCADMechanical";
        public const string AutoCADElectrical = "AutoCADElectrical";
        public const string AutoCADMEP = "AutoCADMEP";
        public const string Inventor = "Inventor";
        public const string NavisworksManage = "NavisworksManage";
        public const string NavisworksFreedom = "NavisworksFreedom";
        public const string NavisworksSimulate = "NavisworksSimulate";
        public const string Showcase = "Showcase";
        public const string VaultClient = "VaultClient";
        public const string AutodeskDesignReview = "AutodeskDesignReview";
        public const string AliasDesign = "AliasDesign";
        public const string Mudbox = "Mudbox";
        public const string SketchBookDesigner = "SketchBookDesigner";
        public const string ReCap = "ReCap";
        // Factory Installers
        public const string NavisworksFactory = "NavisworksFactory";
        public const string AutoCADFactory = "AutoCADFactory";
        public const string InventorFactory = "InventorFactory";
    }
}

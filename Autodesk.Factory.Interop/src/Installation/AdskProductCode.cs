namespace Autodesk.Factory.Interop.Installation
{
    /// <summary>Release numbers of the program's products; the suite's is the one installed with this build.</summary>
    public enum AdskProductCode
    {
        SuiteCurrentVersion = 2019
    }
}

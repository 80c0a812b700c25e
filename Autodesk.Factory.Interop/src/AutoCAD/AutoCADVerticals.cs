/*
 * Lists the AutoCAD vertical products as an enum and as string codes. The enum order differs from
 * the code suffixes: ACE is 4 but its code ends in 3007.
 */
namespace Autodesk.Factory.Interop.AutoCAD
{
    public enum AutoCADVerticalsEnum
    {
        /// <summary>
        /// Unknown is 0, the default value of the enum.
        /// </summary>
        Unknown=0,
        VanillaAcad = 1,
        ACA = 2,
        ACM = 3,
        ACE = 4,
        MEP = 5
    }
    public static class AutoCADVerticals
    {
        //extension xml header file full names for Architecture, mechanical, electrical and MEP
        public const string VerticalCode_VanillaACAD = "ACAD-3001";
        public const string VerticalCode_ACA = "ACAD-3004";
        public const string VerticalCode_ACM = "ACAD-3005";
        public const string VerticalCode_MEP = "ACAD-3006";
        public const string VerticalCode_ACE = "ACAD-3007";


        public const string CurrentAutoCADVersionString = "R23.1";
        
    }
}

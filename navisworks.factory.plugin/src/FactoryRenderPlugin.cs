/*
 * Draws the active document's point cloud access point graphics over each rendered view, but only
 * while that document is the main document.
 */
using Autodesk.Navisworks.Api;
using Autodesk.Navisworks.Api.Plugins;
using Autodesk.Navisworks.Internal.ApiImplementation;

namespace navisworks.factory.plugin
{
    [Plugin("FactoryRenderPlugin", "ADSK",
        DisplayName = "Navisworks Factory Render Plugin")]
    [PluginLicense("<PLUGIN_LICENSE_KEY>")]
    public class FactoryRenderPlugin : RenderPlugin
    {
        public override void OverlayRender(View view, Graphics graphics)
        {
            FactDocument factDocument = FactoryApplication.ActiveFactoryDocument;
            if (factDocument == null || factDocument.document != Autodesk.Navisworks.Api.Application.MainDocument)
                return;
            factDocument.PointCloudAccessPointGraphicsManager.OverlayRender(view, graphics);
        }
    }
}

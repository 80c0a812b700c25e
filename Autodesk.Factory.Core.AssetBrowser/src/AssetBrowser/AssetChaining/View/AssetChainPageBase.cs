/*
 * Base class for the wizard pages. It requires a non-null help context ID and treats a page as
 * valid when its DataContext does not implement IDataErrorInfo, or when the Error text is null,
 * empty or whitespace.
 */
using Autodesk.Factory.Core.AssetBrowser.AssetChaining.ViewModel;
using System;
using System.ComponentModel;
using System.Windows.Controls;

namespace Autodesk.Factory.Core.AssetBrowser.AssetChaining.View
{
    public class AssetChainPageBase : Page
    {
        public AssetChainPageBase(string helpContextID)
        {
            if (helpContextID == null)
            {
                throw new ArgumentNullException("helpContextID");
            }
            HelpContextID = helpContextID;
        }

        public string HelpContextID { get; private set; }

        /// <summary>
        /// Virtual so that a page can replace the check. The dialog's Next handler calls it after
        /// turning validation on.
        /// </summary>
        public virtual bool CheckValidation()
        {
            IDataErrorInfo dataErroInfoControl = DataContext as IDataErrorInfo;
            if (dataErroInfoControl == null)
            {
                return true;
            }
            return string.IsNullOrWhiteSpace(dataErroInfoControl.Error);
        }
    }
}

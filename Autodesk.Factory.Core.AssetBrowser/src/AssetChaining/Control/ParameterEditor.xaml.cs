/*
 * User control whose code-behind only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace Autodesk.Factory.Core.AssetChaining.Control 
{
    /// <summary>
    /// ParameterEditor.xaml 的交互逻辑
    /// </summary>
    public partial class ParameterEditor : UserControl
    {
        public ParameterEditor()
        {
            InitializeComponent();
        }
    }
}

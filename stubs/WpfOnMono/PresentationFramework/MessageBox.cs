// Stands in under Mono for WPF's MessageBox (PresentationFramework): the Show overload the program calls, shown as a Windows Forms message box.
using Forms = System.Windows.Forms;
namespace System.Windows
{
    public enum MessageBoxOptions { None = 0 }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, MessageBoxOptions options)
        {
            // The values of the button, image and result enums are those of Windows Forms.
            return (MessageBoxResult)Forms.MessageBox.Show(messageBoxText, caption, (Forms.MessageBoxButtons)button, (Forms.MessageBoxIcon)icon);
        }
    }
}

// Stands in under Mono for WPF's Visibility enum (PresentationCore), so that view-model logic naming it can run.
namespace System.Windows
{
    public enum Visibility { Visible = 0, Hidden = 1, Collapsed = 2 }
}

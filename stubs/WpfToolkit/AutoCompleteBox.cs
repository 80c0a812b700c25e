// Stand-in for the WPF Toolkit's AutoCompleteBox: a text box with a drop-down of suggestions.
using System.Collections;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace System.Windows.Controls
{
    /// <summary>
    /// Each change of Text raises Populating. Unless a handler cancels it, the drop-down lists the
    /// ItemsSource entries that start with the text; a handler that cancels fills ItemsSource
    /// later and calls PopulateComplete. Picking an entry puts it into Text.
    /// </summary>
    public class AutoCompleteBox : UserControl
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(AutoCompleteBox),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextChanged));

        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(AutoCompleteBox));

        public static readonly RoutedEvent PopulatingEvent = EventManager.RegisterRoutedEvent("Populating", RoutingStrategy.Bubble,
            typeof(PopulatingEventHandler), typeof(AutoCompleteBox));

        private readonly TextBox _textBox = new TextBox();
        private readonly ListBox _suggestions = new ListBox();
        private readonly Popup _dropDown;
        private bool _picking;

        public AutoCompleteBox()
        {
            _textBox.SetBinding(TextBox.TextProperty, new Binding("Text") { Source = this, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            _suggestions.SelectionChanged += (s, e) => Pick();
            _dropDown = new Popup { Child = _suggestions, PlacementTarget = _textBox, StaysOpen = false };
            var grid = new Grid();
            grid.Children.Add(_textBox);
            grid.Children.Add(_dropDown);
            Content = grid;
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public bool IsDropDownOpen
        {
            get { return _dropDown.IsOpen; }
            set { _dropDown.IsOpen = value; }
        }

        public event PopulatingEventHandler Populating
        {
            add { AddHandler(PopulatingEvent, value); }
            remove { RemoveHandler(PopulatingEvent, value); }
        }

        /// <summary>
        /// Shows the current ItemsSource in the drop-down.
        /// </summary>
        public void PopulateComplete()
        {
            ShowSuggestions(ItemsSource);
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (AutoCompleteBox)d;
            if (box._picking)
            {
                return;
            }
            // Populating is raised on every change, empty text included, and empty text lists
            // every entry. The Toolkit by default waits for one character (MinimumPrefixLength 1)
            // and closes the drop-down instead.
            var args = new PopulatingEventArgs(box.Text, PopulatingEvent);
            box.RaiseEvent(args);
            if (!args.Cancel && box.ItemsSource != null)
            {
                string text = box.Text ?? string.Empty;
                box.ShowSuggestions(box.ItemsSource.Cast<object>().Where(o => o != null && o.ToString().StartsWith(text, StringComparison.CurrentCultureIgnoreCase)));
            }
        }

        private void ShowSuggestions(IEnumerable items)
        {
            _suggestions.ItemsSource = items?.Cast<object>().ToList();
            IsDropDownOpen = _suggestions.HasItems;
        }

        private void Pick()
        {
            if (_suggestions.SelectedItem == null)
            {
                return;
            }
            _picking = true;
            Text = _suggestions.SelectedItem.ToString();
            _picking = false;
            IsDropDownOpen = false;
            _textBox.CaretIndex = _textBox.Text.Length;
        }
    }

    public delegate void PopulatingEventHandler(object sender, PopulatingEventArgs e);

    public class PopulatingEventArgs : RoutedEventArgs
    {
        public PopulatingEventArgs(string parameter, RoutedEvent routedEvent)
            : base(routedEvent)
        {
            Parameter = parameter;
        }

        /// <summary>
        /// The text the suggestions are for.
        /// </summary>
        public string Parameter { get; private set; }

        /// <summary>
        /// Set by a handler that fills the suggestions itself.
        /// </summary>
        public bool Cancel { get; set; }
    }
}

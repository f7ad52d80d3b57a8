/*
 * Builds a titled form field in code from three controls. A small bold label shows Title, an Entry
 * edits TextValue while IsEditing is true, and a plain label shows TextValue while IsViewing is
 * true. Both flags start false, so only the title shows until one of them is set, and setting both
 * shows the entry and the label together. Subclasses choose the keyboard through the protected
 * constructor.
 */
using Xamarin.Forms;

namespace Renrazo.Views
{
    /// <summary>
    /// A form field: its title and its value, which can be entered while IsEditing and is only
    /// shown while IsViewing.
    /// </summary>
    public class TextContentView : ContentView
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(TextContentView));
        /// <summary>
        /// TwoWay is the default mode, so a page binding TextValue to a view-model property gets
        /// the typed text back without naming a mode.
        /// </summary>
        public static readonly BindableProperty TextValueProperty = BindableProperty.Create(nameof(TextValue), typeof(string), typeof(TextContentView), null, BindingMode.TwoWay);
        public static readonly BindableProperty IsEditingProperty = BindableProperty.Create(nameof(IsEditing), typeof(bool), typeof(TextContentView), false);
        public static readonly BindableProperty IsViewingProperty = BindableProperty.Create(nameof(IsViewing), typeof(bool), typeof(TextContentView), false);

        public TextContentView() : this(Keyboard.Default)
        {
        }

        protected TextContentView(Keyboard keyboard)
        {
            var title = new Label { FontAttributes = FontAttributes.Bold, FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)) };
            title.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));
            var entry = new Entry { Keyboard = keyboard };
            // Every inner binding uses the view itself as its source rather than the
            // BindingContext, so the inner controls keep following this view's properties whatever
            // context the page sets on it.
            entry.SetBinding(Entry.TextProperty, new Binding(nameof(TextValue), BindingMode.TwoWay, source: this));
            entry.SetBinding(IsVisibleProperty, new Binding(nameof(IsEditing), source: this));
            var value = new Label();
            value.SetBinding(Label.TextProperty, new Binding(nameof(TextValue), source: this));
            value.SetBinding(IsVisibleProperty, new Binding(nameof(IsViewing), source: this));
            Content = new StackLayout { Children = { title, entry, value } };
        }

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public string TextValue { get => (string)GetValue(TextValueProperty); set => SetValue(TextValueProperty, value); }
        public bool IsEditing { get => (bool)GetValue(IsEditingProperty); set => SetValue(IsEditingProperty, value); }
        public bool IsViewing { get => (bool)GetValue(IsViewingProperty); set => SetValue(IsViewingProperty, value); }
    }

    /// <summary>
    /// A numeric form field.
    /// </summary>
    public class NumberContentView : TextContentView
    {
        /// <summary>
        /// Only the keyboard differs; TextValue stays a string and nothing here checks that it
        /// holds a number.
        /// </summary>
        public NumberContentView() : base(Keyboard.Numeric)
        {
        }
    }
}

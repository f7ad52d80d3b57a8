/*
 * A reusable input field made of an image followed by a text entry, laid out in a horizontal row
 * and exposed as a single view with its own bindable properties. The constructor binds each
 * property of the inner image and entry to the matching property of this control, with the control
 * itself as the source. Setting Value, Placeholder, the colours, IsPassword or the icon properties
 * on the outer control therefore reaches the inner views. Value is two-way, so typed text flows
 * back out. The entry's Completed and Unfocused are raised again with this control as sender.
 * ReturnType is not bound; OnPropertyChanged copies it over by enum member name.
 */
using System;
using Xamarin.Forms;

namespace Renrazo.CustomRenderers
{
    /// <summary>
    /// Adds nothing to Entry; CustomInput builds its text field from this type.
    /// </summary>
    public class CustomEntry : Entry
    {
    }

    /// <summary>
    /// An entry with an icon before it. Value is the text entered; ReturnType picks the keyboard's
    /// return key, whose press raises Completed.
    /// </summary>
    public class CustomInput : ContentView
    {
        /// <summary>
        /// The default is null and the mode is two-way, so a page binding on Value receives what
        /// the user types through the inner entry's own two-way binding.
        /// </summary>
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(string), typeof(CustomInput), null, BindingMode.TwoWay);
        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(CustomInput));
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(CustomInput), Color.Default);
        public static readonly BindableProperty PlaceholderColorProperty = BindableProperty.Create(nameof(PlaceholderColor), typeof(Color), typeof(CustomInput), Color.Default);
        public static readonly BindableProperty IsPasswordProperty = BindableProperty.Create(nameof(IsPassword), typeof(bool), typeof(CustomInput), false);
        /// <summary>
        /// Uses ReturnEntryType rather than Xamarin.Forms.ReturnType, with Done as the default.
        /// OnPropertyChanged converts it by name, so each ReturnEntryType member needs a same-named
        /// ReturnType member or Enum.Parse throws.
        /// </summary>
        public static readonly BindableProperty ReturnTypeProperty = BindableProperty.Create(nameof(ReturnType), typeof(ReturnEntryType), typeof(CustomInput), ReturnEntryType.Done);
        public static readonly BindableProperty HeaderIconSourceProperty = BindableProperty.Create(nameof(HeaderIconSource), typeof(ImageSource), typeof(CustomInput));
        /// <summary>
        /// The icon stays hidden until HeaderIconVisible is set to true, even when a source is
        /// given; its width defaults to 30.
        /// </summary>
        public static readonly BindableProperty HeaderIconVisibleProperty = BindableProperty.Create(nameof(HeaderIconVisible), typeof(bool), typeof(CustomInput), false);
        public static readonly BindableProperty HeaderIconWidthProperty = BindableProperty.Create(nameof(HeaderIconWidth), typeof(double), typeof(CustomInput), 30d);

        /// <summary>
        /// Kept so that Focus and ReturnType changes can reach the inner entry after construction.
        /// </summary>
        private readonly CustomEntry _entry;

        public CustomInput()
        {
            var icon = new Image();
            // With source: this, these bindings read this control's own properties whatever
            // BindingContext the page gives it.
            icon.SetBinding(Image.SourceProperty, new Binding(nameof(HeaderIconSource), source: this));
            icon.SetBinding(IsVisibleProperty, new Binding(nameof(HeaderIconVisible), source: this));
            icon.SetBinding(WidthRequestProperty, new Binding(nameof(HeaderIconWidth), source: this));

            // FillAndExpand lets the entry take the rest of the row after the icon's width.
            _entry = new CustomEntry { HorizontalOptions = LayoutOptions.FillAndExpand };
            _entry.SetBinding(Entry.TextProperty, new Binding(nameof(Value), BindingMode.TwoWay, source: this));
            _entry.SetBinding(Entry.PlaceholderProperty, new Binding(nameof(Placeholder), source: this));
            _entry.SetBinding(Entry.TextColorProperty, new Binding(nameof(TextColor), source: this));
            _entry.SetBinding(Entry.PlaceholderColorProperty, new Binding(nameof(PlaceholderColor), source: this));
            _entry.SetBinding(Entry.IsPasswordProperty, new Binding(nameof(IsPassword), source: this));
            // The entry's event args are passed on unchanged; only the sender becomes this
            // control.
            _entry.Completed += (sender, e) => Completed?.Invoke(this, e);
            _entry.Unfocused += (sender, e) => Unfocused?.Invoke(this, e);
            // The bindable property never reports its default Done as a change, so this call
            // pushes it to the entry once. _entry is already assigned here, so the null check in
            // OnPropertyChanged passes.
            OnPropertyChanged(nameof(ReturnType));

            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { icon, _entry } };
        }

        public event EventHandler Completed;

        /// <summary>
        /// Hides VisualElement.Unfocused: handlers added through a CustomInput reference hear the
        /// inner entry losing focus, while handlers added through a base-type reference get the
        /// base event.
        /// </summary>
        public new event EventHandler<FocusEventArgs> Unfocused;

        public string Value { get => (string)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        public string Placeholder { get => (string)GetValue(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public Color PlaceholderColor { get => (Color)GetValue(PlaceholderColorProperty); set => SetValue(PlaceholderColorProperty, value); }
        public bool IsPassword { get => (bool)GetValue(IsPasswordProperty); set => SetValue(IsPasswordProperty, value); }
        public ReturnEntryType ReturnType { get => (ReturnEntryType)GetValue(ReturnTypeProperty); set => SetValue(ReturnTypeProperty, value); }
        public ImageSource HeaderIconSource { get => (ImageSource)GetValue(HeaderIconSourceProperty); set => SetValue(HeaderIconSourceProperty, value); }
        public bool HeaderIconVisible { get => (bool)GetValue(HeaderIconVisibleProperty); set => SetValue(HeaderIconVisibleProperty, value); }
        public double HeaderIconWidth { get => (double)GetValue(HeaderIconWidthProperty); set => SetValue(HeaderIconWidthProperty, value); }

        /// <summary>
        /// Hides VisualElement.Focus and moves focus to the inner entry; a call through a base-type
        /// reference runs the base method instead.
        /// </summary>
        public new bool Focus() => _entry.Focus();

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Property changes can arrive before the constructor assigns _entry, hence the null
            // check. For example, ReturnType = Next becomes the string "Next" and is parsed to
            // ReturnType.Next.
            if (propertyName == nameof(ReturnType) && _entry != null)
                _entry.ReturnType = (Xamarin.Forms.ReturnType)Enum.Parse(typeof(Xamarin.Forms.ReturnType), ReturnType.ToString());
        }
    }
}

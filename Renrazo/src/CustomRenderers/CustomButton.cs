/*
 * Extends the Xamarin.Forms Button with two bindable values and a pair of Pressed and Released
 * events. TagValue holds any object and defaults to null. TextWrappingMode defaults to NOWRAP and
 * binds one way. Nothing in this class raises the events; outside code must call OnPressed or
 * OnReleased to fire them.
 */
using System;
using Renrazo.Localization;
using Xamarin.Forms;

namespace Renrazo.CustomRenderers
{
    public class CustomButton : Button
    {
        public static BindableProperty TagValueProperty = BindableProperty.CreateAttached("TagValue", typeof(object), typeof(BindableObject), null);
        public object TagValue
        {
            get { return GetValue(TagValueProperty); }
            set { SetValue(TagValueProperty, value); }
        }

        public enum WrapMode { WRAP, NOWRAP }
        public static BindableProperty TextWrappingModeProperty = BindableProperty.CreateAttached("TextWrappingMode", typeof(WrapMode), typeof(BindableObject), WrapMode.NOWRAP, BindingMode.OneWay);
        public WrapMode TextWrappingMode
        {
            get { return (WrapMode)GetValue(TextWrappingModeProperty); }
            set { SetValue(TextWrappingModeProperty, value); }
        }

        /// <summary>
        /// Both events carry no data; the On methods pass EventArgs.Empty, and they do nothing if
        /// no handler is attached.
        /// </summary>
        public event EventHandler Pressed,
                                  Released;
        public virtual void OnPressed() => Pressed?.Invoke(this, EventArgs.Empty);
        public virtual void OnReleased() => Released?.Invoke(this, EventArgs.Empty);
    }
}

using System;
using System.Globalization;
using Renrazo.Managers;
using Xamarin.Forms;

namespace Renrazo.Utilities
{
    /// <summary>
    /// A date kept as a string of seconds since 1970 (see ToInt), shown in a DatePicker.
    /// </summary>
    public class DateStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            long.TryParse(value as string, out var seconds) ? DateTimeOffset.FromUnixTimeSeconds(seconds).LocalDateTime : DateTime.Today;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is DateTime date ? date.ToInt().ToString() : null;
    }

    public class IntToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is int number && number != 0;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value is bool flag && flag ? 1 : 0;
    }

    /// <summary>
    /// True when the field type code of a form field (tipo_campo) is of the kind named by the
    /// parameter: text, longtext, bool, int, double or date.
    /// </summary>
    public class MaintenanceFormTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string kind;
            switch (value as string)
            {
                case "a": kind = "longtext"; break;
                case "c": kind = "bool"; break;
                case "ni": kind = "int"; break;
                case "nv": kind = "double"; break;
                case "dat": kind = "date"; break;
                default: kind = "text"; break;
            }
            return kind.Equals(parameter as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// True when the section named by the bound value is the one named by the parameter.
    /// </summary>
    public class MaintenanceFormMultiConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => Equals(value as string, parameter as string);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// The name of the worker with the bound id.
    /// </summary>
    public class IdToNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            SessionManager.Instance.DataLists?.Workers?.Find(w => Equals(w.Id, value))?.User ?? string.Empty;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// The id, type and date of the maintenance with the bound id.
    /// </summary>
    public class IdMaintenanceToNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var maintenance = SessionManager.Instance.Maintenances?.Maintenances?.Find(m => Equals(m.Id, value));
            return maintenance == null ? value?.ToString() ?? string.Empty : $"{maintenance.Id} - {maintenance.TypeString} ({maintenance.CreationDate})";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}

/*
 * WPF value converter that widens a bound Int32 to Int64 and narrows it back. ConvertBack throws
 * an OverflowException when the value lies outside the Int32 range.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace BCF_Manager.Converter
{
   [ValueConversion(typeof(Int32), typeof(Int64))]
   public class Int32ToInt64Converter : IValueConverter
   {
      public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
      {
         return System.Convert.ToInt64(value);
      }

      public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
      {
         return System.Convert.ToInt32(value);
      }
   }
}

// Stand-in for the runtime's utility classes, written from their callers in src/.
using System;
using System.Globalization;
using GeneXus.Application;

namespace GeneXus.Utils {
   public static class StringUtil
   {
      public static int StrCmp( string left ,
                                string right )
      {
         return string.CompareOrdinal(left, right);
      }

      public static string Trim( string value )
      {
         return value.Trim();
      }

      /// <summary>
      /// The number with the given decimals, right-aligned in length characters.
      /// </summary>
      public static string Str( decimal value ,
                                int length ,
                                int decimals )
      {
         return value.ToString("F" + decimals, CultureInfo.InvariantCulture).PadLeft(length);
      }
   }

   public static class NumberUtil
   {
      /// <summary>
      /// A text that is no number, the empty one among them, is 0.
      /// </summary>
      public static decimal Val( string value ,
                                 string decimalPoint )
      {
         decimal.TryParse(value.Trim().Replace(decimalPoint, "."), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal result);
         return result;
      }
   }

   public static class DateTimeUtil
   {
      public static DateTime Today( IGxContext context )
      {
         return DateTime.Today;
      }

      public static DateTime DAdd( DateTime date ,
                                   int days )
      {
         return date.AddDays(days);
      }

      public static DateTime ResetTime( DateTime date )
      {
         return date.Date;
      }
   }

   public static class GXUtil
   {
      /// <summary>
      /// The event log of this stand-in is standard error.
      /// </summary>
      public static void SaveToEventLog( string source ,
                                         Exception e )
      {
         Console.Error.WriteLine(source + ": " + e);
      }
   }

}

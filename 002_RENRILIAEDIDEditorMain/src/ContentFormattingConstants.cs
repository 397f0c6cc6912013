/*
 * Collects the formatting values used to lay out content as named constants: RGB colors for white,
 * blue and default text, a font size, column widths, left paddings and indents, and a space-after
 * amount, so layout code refers to one shared set of numbers.
 */
using MigraDoc.DocumentObjectModel;

namespace RENRILIA.EDIDEditor.Main
{
   public static class ContentFormattingConstants
   {
      #region Colors

      /// <summary>
      /// Colors are MigraDoc Color structs, which C# cannot declare const, so they are static
      /// fields built from red, green and blue components.
      /// </summary>
      internal struct Colors
      {
         public static Color WhiteColor       = new Color(255, 255, 255);
         public static Color BlueColor        = new Color(66, 174, 255);
         public static Color DefaultTextColor = new Color(38, 38, 38);
      }

      #endregion

      #region Fonts
      public const int FontSize10 = 10;
      #endregion

      #region Column Widths

      public const int ColumnWidth50   = 50;
      public const int ColumnWidth80   = 80;
      public const int ColumnWidth96   = 96;
      public const int ColumnWidth112  = 112;
      public const int ColumnWidth120  = 120;
      public const int ColumnWidth128  = 128;
      public const int ColumnWidth150  = 150;
      public const int ColumnWidth160  = 160;
      public const int ColumnWidth204  = 204;
      public const int ColumnWidth220  = 220;
      public const int ColumnWidth310  = 310;
      public const int ColumnWidth332  = 332;
      public const int ColumnWidth380  = 380;
      public const int ColumnWidth540  = 540;
      #endregion

      #region Paddings

      public const int LeftPadding0  = 0;
      public const int LeftPadding32 = 32;
      public const int LeftPadding48 = 48;
      public const int LeftPadding64 = 64;

      #endregion

      public const int LeftIndent0  = 0;
      public const int LeftIndent48 = 48;

      public const int SpaceAfter1 = 1;
   }
}

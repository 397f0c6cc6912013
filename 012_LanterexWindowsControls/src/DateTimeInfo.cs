/*
 * Holds one segment of a date-time text: its content, format, read-only flag, length, start
 * position and DateTimePart kind.
 */
using System;

namespace Lanterex.Windows.Controls
{
    internal class DateTimeInfo
    {
        public string Content { get; set; }
        public string Format { get; set; }
        public bool IsReadOnly { get; set; }
        public int Length { get; set; }
        public int StartPosition { get; set; }
        public DateTimePart Type { get; set; }
    }
}

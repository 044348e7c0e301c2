/*
 * Builds a fixed-width text table from named columns and string rows. Columns are added with a
 * left or right alignment, and rows are stored as the arrays passed in. Generate sizes every
 * column to its longest value, counting the header name only when the header is shown, then pads
 * each cell to that width. ShowBoarders and ShowHeader are read only when Generate runs, so they
 * can be set at any point before that call. Output lines are joined with CRLF and have trailing
 * spaces trimmed; AsciiColumn holds one column's settings and StringBuilderHelper pads a string on
 * the right.
 */
using System;
using System.Collections;
using System.Text;

namespace ServerManager.Lib.Formatting
{
    public class AsciiTable
    {
        /// <summary>
        /// Each entry in rows is the string array given to one AddRow call. Item j of a row is
        /// drawn under the column at position j in columns, which holds AsciiColumn objects in the
        /// order they were added.
        /// </summary>
        ArrayList rows = new ArrayList();
        ArrayList columns = new ArrayList();

        /// <summary>
        /// Starts false, so a new table prints without rules or '|' separators until ShowBoarders
        /// is set; the header, by contrast, is on by default.
        /// </summary>
        bool showBoarders;
        bool showHeader = true;

        char vBoarderCharacter = '|';
        char hBoarderCharacter = '-';

        /// <summary>
        /// Generate and getCell add LEFT_BUFFER only when borders are shown, while RIGHT_BUFFER
        /// follows every cell, so an unruled table separates its columns by a single space.
        /// </summary>
        const int LEFT_BUFFER = 1;
        const int RIGHT_BUFFER = 1;

        public AsciiTable() { }

        /// <summary>
        /// Show table boarders.
        /// </summary>
        public bool ShowBoarders
        {
            get { return showBoarders; }
            set
            {
                showBoarders = value;

                if (showBoarders)
                {
                    this.vBoarderCharacter = '|';
                    this.hBoarderCharacter = '-';
                }
                else
                {
                    this.vBoarderCharacter = ' ';
                    this.hBoarderCharacter = ' ';
                }
            }
        }

        /// <summary>
        /// Show table header.
        /// </summary>
        public bool ShowHeader
        {
            get { return showHeader; }
            set { showHeader = value; }
        }

        /// <summary>
        /// Add row to table.
        /// </summary>
        /// <param name="columnItems">Collection of row items.</param>
        public void AddRow(params string[] columnItems)
        {
            // Only the exact CRLF pair is replaced, with two spaces, so a cell cannot break its
            // row across output lines. Null items are left as they are, and Generate shows them as
            // empty cells.
            for (int i = 0; i < columnItems.Length; i++)
            {
                if (columnItems[i] != null)
                {
                    if (columnItems[i].Contains("\r\n"))
                        columnItems[i] = columnItems[i].Replace("\r\n", "  ");
                }
            }

            // The array is stored without a copy. When a caller passes an array directly, the
            // replacements above are written into it, and later edits to it show up in Generate.
            rows.Add(columnItems);
        }

        /// <summary>
        /// Add table column.
        /// </summary>
        /// <param name="name">Column name.</param>
        /// <param name="a">Column alignment.</param>
        public void AddColumn(string name, Alignment a)
        {
            columns.Add(new AsciiColumn(name, a));
        }

        /// <summary>
        /// Add table column.
        /// </summary>
        /// <param name="name">Column name.</param>
        public void AddColumn(string name)
        {
            columns.Add(new AsciiColumn(name, Alignment.LEFT));
        }

        /// <summary>
        /// Gets column count.
        /// </summary>
        public int ColumnCount
        {
            get { return columns.Count; }
        }

        /// <summary>
        /// Generate table output.
        /// </summary>
        /// <returns>Formatted table.</returns>
        public string Generate()
        {
            // Widths start at zero, so a column with no shown header and no non-null values stays
            // zero wide and prints only its padding.
            int[] columnWidths = new int[columns.Count];

            if (showHeader)
            {
                //-- Determine column widths.
                for (int i = 0; i < columns.Count; i++)
                {
                    AsciiColumn ac = (AsciiColumn)columns[i];
                    if (ac.Name.Length > columnWidths[i])
                        columnWidths[i] = ac.Name.Length;
                }
            }

            for (int i = 0; i < rows.Count; i++)
            {
                string[] strs = (string[])rows[i];
                for (int j = 0; j < strs.Length; j++)
                {
                    // Items beyond the declared columns are not measured, and the drawing loop
                    // below never reads them either.
                    if (j == columns.Count)
                        break;

                    if (strs[j] != null)
                    {
                        if (strs[j].Length > columnWidths[j])
                            columnWidths[j] = strs[j].Length;
                    }
                }
            }

            int lineLength = 0;
            // Determine longest line width.
            for (int i = 0; i < columnWidths.Length; i++)
            {
                // With borders, each column costs its width plus the '|', LEFT_BUFFER and
                // RIGHT_BUFFER. For widths 3 and 5 that is 6 + 8 = 14, and the closing '|' below
                // makes 15, the length of each rule line.
                if (this.showBoarders)
                    lineLength += LEFT_BUFFER + 1
                     + columnWidths[i] + RIGHT_BUFFER;
                else
                    lineLength += columnWidths[i];
            }

            //-- Add 1 for the closing | 
            if (lineLength > 0)
                lineLength++;

            string[] lines;

            // A ruled table with a header gets a top rule, the header, a rule under it, the rows
            // and a bottom rule, so 3 + rows + 1 lines. Unruled tables get only the header line
            // and the rows. Without a header, the ruled form keeps only the top and bottom rules.
            if (showHeader)
            {
                if (showBoarders)
                    lines = new string[3 + rows.Count + 1];
                else
                    lines = new string[1 + rows.Count];
            }
            else
            {
                if (showBoarders)
                    lines = new string[1 + rows.Count + 1];
                else
                    lines = new string[rows.Count];
            }

            int index = 0;

            if (showHeader)
            {
                //-- Header
                if (showBoarders)
                    lines[index++] = getLine(lineLength);

                for (int i = 0; i < columns.Count; i++)
                {
                    AsciiColumn ac = (AsciiColumn)columns[i];
                    // Each cell string begins with the separator, so a row reads "| a | b " and
                    // the '|' appended after the loop closes it.
                    if (showBoarders)
                        lines[index] += vBoarderCharacter + getCell(ac.Name,
                            columnWidths[i], ac.Alignment);
                    else
                        lines[index] += getCell(ac.Name,
                             columnWidths[i], ac.Alignment);
                }

                if (showBoarders)
                    lines[index] += vBoarderCharacter;

                index++;
            }
            // This rule sits under the header when one was drawn, or serves as the top rule when
            // it was not.
            if (showBoarders)
                lines[index++] = getLine(lineLength);
            //-- Rows
            for (int i = 0; i < rows.Count; i++)
            {
                string[] strs = (string[])rows[i];


                for (int j = 0; j < columns.Count; j++)
                {
                    Alignment align = ((AsciiColumn)columns[j]).Alignment;

                    // Rows shorter than the column list, and null items, print as empty cells
                    // padded to the column width.
                    string val = (j < strs.Length && (strs[j] != null)) ? strs[j] : string.Empty;
                    if (showBoarders)
                        lines[index] += vBoarderCharacter + getCell(val, columnWidths[j],
                            align);
                    else
                        lines[index] += getCell(val, columnWidths[j],
                            align);
                }

                if (showBoarders)
                    lines[index] += vBoarderCharacter;

                index++;
            }

            if (showBoarders)
                lines[index++] = getLine(lineLength);

            StringBuilder s = new StringBuilder();

            for (int i = 0; i < lines.Length; i++)
            {
                // TrimEnd drops the padding after the last cell. For example, unruled widths 4 and
                // 2 holding "abcd" and "xy" give "abcd xy".
                if (i == 0)
                    s.Append(lines[i].TrimEnd());
                else
                    s.Append("\r\n" + lines[i].TrimEnd());
            }

            return s.ToString();
        }

        string getLine(int width)
        {
            return getChars(this.hBoarderCharacter, width);
        }

        string getChars(char val, int width)
        {
            char[] t = new char[width];
            for (int i = 0; i < t.Length; i++)
                t[i] = val;

            return new string(t);
        }

        string getCell(string val, int width, Alignment a)
        {
            // buffer is not negative for any value Generate passes in, because each of those
            // values was counted when the widths were measured.
            int buffer = width - val.Length;

            string v = string.Empty;
            if (showBoarders)
                v += getChars(' ', LEFT_BUFFER);
            switch (a)
            {
                case Alignment.LEFT:
                    v += val + getChars(' ', buffer);
                    break;
                case Alignment.RIGHT:
                    v += getChars(' ', buffer) + val;
                    break;
                default:
                    // Only LEFT and RIGHT are handled; any other Alignment value makes Generate
                    // throw.
                    throw new Exception("Invalid aligment specified");
            }

            v += getChars(' ', RIGHT_BUFFER);

            return v;
        }
    }

    /// <summary>
    /// Column configuration.
    /// </summary>
    public class AsciiColumn
    {
        public Alignment Alignment;
        public string Name;

        public AsciiColumn(string name, Alignment a)
        {
            this.Alignment = a;
            this.Name = name;
        }
    }

    /// <summary>
    /// String padding helper.
    /// </summary>
    public static class StringBuilderHelper
    {
        /// <summary>
        /// The spaces are appended to the end of val, so Indent("ab", 2) returns "ab  ". A count of
        /// zero or less returns val unchanged.
        /// </summary>
        public static string Indent(string val, int numberOfSpaces)
        {
            for (int i = 0; i < numberOfSpaces; i++)
                val += " ";

            return val;
        }
    }
}

/*
 * Holds the delimiter used when exporting text, along with the file-dialog filter and the default
 * extension chosen from it. The constructor takes a delimiter that may contain #code# escapes,
 * falls back to an encoded tab when none is given, and decodes the result before storing it.
 * encodestr and decodestr form the escape scheme: letters and digits pass through, and any other
 * character becomes '#', its decimal code, then '#'.
 */
namespace BelvoDor
{
    public class ExportOptionsNet
    {
        /// <summary>
        /// Descriptions and patterns alternate, separated by '|'.
        /// </summary>
        private static readonly string expFilter = "Text and CSV Files (*.txt;*.csv) | *.txt;*.csv" +
                                                   "|Text Files (*.txt) | *.txt" +
                                                   "|CSV Files (Comma Delimited)(*.csv) | *.csv" + 
                                                   "|All Files (*.*) | *.*" + 
                                                   "||";

        protected string Delimiter;

        public ExportOptionsNet(string delimiter)
        {
            //default is tab
            string buffer, delim;
            // Encoding a tab gives "#9#", so the default goes through the same decode step as a
            // supplied delimiter.
            string encodedTab = encodestr("\t");
            if (!string.IsNullOrEmpty(delimiter))
                buffer = delimiter;
            else
                buffer = encodedTab;
            // For example, "#44#" decodes to "," and a plain ";" passes through unchanged.
            delim  = decodestr(buffer);

            SetExportDelimiter(delim);
        }

        private string encodestr(string str)
        {
            var i = 0;
            var len = str.Length;
            var buffer = "";
            for (; i < len; i++)
            {
                if (char.IsLetter(str[i]) || char.IsNumber(str[i]))
                {
                    buffer += str[i];
                }
                else
                {
                    //Encode it
                    var code = (int) str[i];
                    buffer += '#';
                    buffer += code;
                    buffer += '#';
                }
            }
            return buffer;
        }

        private string decodestr(string str)
        {
            var i = 0;
            var len = str.Length;
            var buffer = "";

            for (; i < len; i++)
            {
                if ((str[i]) == '#')
                {
                    i++;
                    //this is a number
                    string temp = "";

                    // This collects the digits up to the next '#', and the outer loop's i++ then
                    // steps past that closing '#'.
                    for (; (str[i]) != '#'; i++)
                    {
                        temp += str[i];
                    }
                    //convert it
                    int code = int.Parse(temp);
                    // For example, "65" parses to 65, which appends 'A'.
                    buffer += (char) code;
                }
                else
                {
                    buffer += str[i];
                }
            }
            return buffer;
        }

        public void SetExportDelimiter(string delimit)
        {
            Delimiter = delimit;
        }

        public bool ExportColumnAligned()
        {
            // A delimiter whose first character has code 1, such as one passed in as "#1#", marks
            // column-aligned output.
            return (Delimiter[0] == 1);
        }

        public string GetExportDelimiter()
        {
            return Delimiter;
        }

        public string GetExportFilter()
        {
            return expFilter;
        }

        public string GetExportExt()
        {
            // Only an exact comma selects the CSV extension, so a tab or any other delimiter gives
            // *.txt.
            if (Delimiter == ",")
                return "*.csv";
            return "*.txt";
        }
    }

}

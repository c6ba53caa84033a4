using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using GALVEFEN.Bravedor.Common;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public static class Utils
    {
        /// <summary>
        /// Downloads an image and hands its bytes to onLoaded; a failed or empty download calls
        /// nothing.
        /// </summary>
        public static async Task GetHttpImage(string url, Action<byte[]> onLoaded)
        {
            var data = await RestAPI.GetRequestAsync(url);
            if (data != null && data.Length > 0)
                onLoaded(data);
        }

        /// <summary>
        /// Euro amount as the loyalty pages show it, e.g. "0€" or "12.5€".
        /// </summary>
        public static string FormatCurrency(decimal value)
        {
            return value.ToString("0.##", CultureInfo.InvariantCulture) + "€";
        }

        /// <summary>
        /// Reads the troubleshooting CSV: a header row, then one row per question with the
        /// columns QuestionType, Question and Answer; a field may be quoted to hold commas,
        /// line breaks or doubled quotes.
        /// </summary>
        public static List<TroubleShootingViewModelItem> getTroubleshootingQuestions(Stream csv)
        {
            var result = new List<TroubleShootingViewModelItem>();
            if (csv == null)
                return result;
            using (var reader = new StreamReader(csv, Encoding.UTF8))
            {
                var rows = ParseCsv(reader.ReadToEnd());
                for (int i = 1; i < rows.Count; i++)
                {
                    if (rows[i].Count < 3)
                        continue;
                    result.Add(new TroubleShootingViewModelItem { QuestionType = rows[i][0], Question = rows[i][1], Answer = rows[i][2] });
                }
            }
            return result;
        }

        static List<List<string>> ParseCsv(string text)
        {
            var rows = new List<List<string>>();
            var row = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c == '"' && i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
                    else if (c == '"') quoted = false;
                    else field.Append(c);
                }
                else if (c == '"') quoted = true;
                else if (c == ',') { row.Add(field.ToString()); field.Clear(); }
                else if (c == '\n' || c == '\r')
                {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                    row.Add(field.ToString()); field.Clear();
                    if (row.Count > 1 || row[0].Length > 0) rows.Add(row);
                    row = new List<string>();
                }
                else field.Append(c);
            }
            row.Add(field.ToString());
            if (row.Count > 1 || row[0].Length > 0) rows.Add(row);
            return rows;
        }
    }
}

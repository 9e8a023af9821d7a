// Stand-in for Excel's interop, a plain in-memory Excel: the workbook file it opens and saves, a format of its own
// (any file name; the project uses .xlsj). UTF-8 JSON:
// {
//   "ActiveSheet": "Report",                  optional: the sheet active on opening (default: the first one)
//   "Sheets": [
//     {
//       "Name": "Report",
//       "Protection": {                       optional: absent = not protected
//         "Password": "secret",               "" or absent = no password
//         "Flags": { "Contents": true, "AllowFiltering": true }   Worksheet.Protect's flags; absent ones take Excel's defaults
//       },
//       "Properties": { "Company": "lordalor" },                  the sheet's custom properties, name -> text
//       "Rows": [ ["Title"], ["ID", "Gene Symbol", "Fold"], ["G1", "ABC", 1.5, null] ]
//     }                                       row 1 first, each row from column A: text, number, true/false, null (empty)
//   ]
// }
// Not kept in the file: AutoFilter and hidden rows, UserInterfaceOnly (Excel drops it too), freeze panes.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace Microsoft.Office.Interop.Excel
{
    internal static class ExcelFile
    {
        private class BookFile
        {
            public string ActiveSheet;
            public List<SheetFile> Sheets = new List<SheetFile>();
        }

        private class SheetFile
        {
            public string Name;
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public ProtectionFile Protection;
            public Dictionary<string, string> Properties = new Dictionary<string, string>();
            [JsonConverter(typeof(RowPerLine))]
            public List<List<object>> Rows = new List<List<object>>();
        }

        private class ProtectionFile
        {
            public string Password;
            public Dictionary<string, bool> Flags;
        }

        // Writes each row of cells on a line of its own; reads as usual.
        private class RowPerLine : JsonConverter<List<List<object>>>
        {
            public override bool CanRead => false;

            public override List<List<object>> ReadJson(JsonReader reader, System.Type type, List<List<object>> existing, bool hasExisting, JsonSerializer serializer) =>
                throw new System.NotSupportedException();

            public override void WriteJson(JsonWriter writer, List<List<object>> rows, JsonSerializer serializer)
            {
                writer.WriteStartArray();
                foreach (List<object> row in rows)
                    writer.WriteRawValue(JsonConvert.SerializeObject(row));
                writer.WriteEndArray();
            }
        }

        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            DateParseHandling = DateParseHandling.None,
            Formatting = Formatting.Indented,
        };

        public static Workbook Read(Application app, string path)
        {
            BookFile file = JsonConvert.DeserializeObject<BookFile>(File.ReadAllText(path), settings);
            var book = new Workbook(app, path, true);
            foreach (SheetFile s in file.Sheets)
            {
                var sheet = new Worksheet(book, s.Name);
                if (s.Protection != null)
                {
                    sheet.Password = s.Protection.Password ?? "";
                    sheet.Protection = Worksheet.ProtectionFlags(i => null);
                    foreach (var flag in s.Protection.Flags ?? new Dictionary<string, bool>())
                        if (sheet.Protection.ContainsKey(flag.Key))
                            sheet.Protection[flag.Key] = flag.Value;
                }
                foreach (var property in s.Properties ?? new Dictionary<string, string>())
                    sheet.CustomProperties.Add(property.Key, property.Value);
                for (int r = 0; r < (s.Rows?.Count ?? 0); r++)
                    for (int c = 0; c < (s.Rows[r]?.Count ?? 0); c++)
                    {
                        object value = s.Rows[r][c];
                        sheet.Set(r + 1, c + 1, value is string text ? (text.Length == 0 ? null : text)
                            : value is bool || value == null ? value : System.Convert.ToDouble(value, CultureInfo.InvariantCulture));
                    }
                book.Worksheets.List.Add(sheet);
            }
            book.ActiveSheetObject = book.Worksheets.List.FirstOrDefault(ws => ws.Name == file.ActiveSheet)
                ?? book.Worksheets.List.FirstOrDefault()
                ?? throw Com.Error(path + " holds no sheet");
            return book;
        }

        public static void Write(Workbook book, string path)
        {
            var file = new BookFile { ActiveSheet = book.ActiveSheetObject?.Name };
            foreach (Worksheet sheet in book.Worksheets.List)
            {
                var s = new SheetFile { Name = sheet.Name };
                if (sheet.Protection != null)
                    s.Protection = new ProtectionFile { Password = sheet.Password, Flags = sheet.Protection };
                foreach (CustomProperty property in sheet.CustomProperties.List)
                    s.Properties[property.Name] = System.Convert.ToString((object)property.Value, CultureInfo.InvariantCulture);
                Area used = sheet.UsedArea;
                for (int r = 1; r <= used.R2; r++)
                {
                    var row = Enumerable.Range(1, used.C2).Select(c => sheet.Get(r, c)).ToList();
                    while (row.Count > 0 && row[row.Count - 1] == null)
                        row.RemoveAt(row.Count - 1);
                    s.Rows.Add(row);
                }
                while (s.Rows.Count > 0 && s.Rows[s.Rows.Count - 1].Count == 0)
                    s.Rows.RemoveAt(s.Rows.Count - 1);
                file.Sheets.Add(s);
            }
            File.WriteAllText(path, JsonConvert.SerializeObject(file, settings));
        }
    }
}

// Stand-in for the Excel interop assembly: no spreadsheet program runs here. It keeps the cells
// it is given and, when the workbook is handed to the user (UserControl = true), writes the active
// sheet as a semicolon-separated CSV into %EXCEL_STANDIN_DIR% (default: <temp>/excel).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public bool Visible { get; set; }

        public Workbooks Workbooks { get; } = new Workbooks();

        // Handing control to the user is the moment the sheets become files.
        public bool UserControl
        {
            get { return _userControl; }
            set
            {
                _userControl = value;
                if (value)
                    foreach (_Workbook libro in Workbooks.Libros)
                        libro.Guardar();
            }
        }
        private bool _userControl;
    }

    public class Workbooks
    {
        internal readonly List<_Workbook> Libros = new List<_Workbook>();

        public _Workbook Add(object Template)
        {
            var libro = new _Workbook();
            Libros.Add(libro);
            return libro;
        }
    }

    public class _Workbook
    {
        private readonly _Worksheet _hoja = new _Worksheet();
        private string _archivo;

        public object ActiveSheet { get { return _hoja; } }

        // The file name is taken once, so writing again replaces this workbook's own file.
        internal void Guardar()
        {
            if (_archivo == null)
            {
                string carpeta = Environment.GetEnvironmentVariable("EXCEL_STANDIN_DIR");
                if (string.IsNullOrEmpty(carpeta))
                    carpeta = Path.Combine(Path.GetTempPath(), "excel");
                Directory.CreateDirectory(carpeta);
                int n = 1;
                while (File.Exists(Path.Combine(carpeta, "libro" + n + ".csv")))
                    n++;
                _archivo = Path.Combine(carpeta, "libro" + n + ".csv");
            }
            File.WriteAllText(_archivo, _hoja.Cells.Csv(), Encoding.UTF8);
        }
    }

    public class _Worksheet
    {
        public Range Cells { get; } = new Range();
    }

    public class Range
    {
        private readonly Dictionary<Tuple<int, int>, object> _celdas = new Dictionary<Tuple<int, int>, object>();

        public object ColumnWidth { get; set; }

        // Rows and columns start at 1, as in a spreadsheet.
        public object this[int row, int column]
        {
            set { _celdas[Tuple.Create(row, column)] = value; }
        }

        // Values are written with the current culture (decimal comma in es-AR, hence ';').
        internal string Csv()
        {
            if (_celdas.Count == 0)
                return "";
            int filas = _celdas.Keys.Max(k => k.Item1);
            int columnas = _celdas.Keys.Max(k => k.Item2);
            var sb = new StringBuilder();
            for (int f = 1; f <= filas; f++)
            {
                for (int c = 1; c <= columnas; c++)
                {
                    object valor;
                    _celdas.TryGetValue(Tuple.Create(f, c), out valor);
                    string texto = Convert.ToString(valor);
                    if (texto.IndexOfAny(new[] { ';', '"', '\r', '\n' }) >= 0)
                        texto = "\"" + texto.Replace("\"", "\"\"") + "\"";
                    sb.Append(c > 1 ? ";" : "").Append(texto);
                }
                sb.Append("\r\n");
            }
            return sb.ToString();
        }
    }
}

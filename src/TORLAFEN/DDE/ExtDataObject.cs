/*
 * Clipboard data object that always offers CSV, built on demand as a UTF-8 stream. If Ctrl is held
 * when the data is read, the formulas text is returned instead of the values. Plain text of the
 * values is also registered unless onlyCsv is set.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace TORLAFEN.DDE
{
    internal sealed class ExtDataObject : DataObject
    {
        private readonly bool _onlyCsv;
        private readonly string _strFormulas;
        private readonly string _strValues;

        public ExtDataObject(string sFormulas, string sValues, bool onlyCsv)
        {
            _strFormulas = sFormulas;
            _strValues = sValues;
            _onlyCsv = onlyCsv;
            if (!onlyCsv)
            {
                SetData(DataFormats.StringFormat, _strValues);
            }
        }

        public override bool GetDataPresent(string format, bool autoconvert)
        {
            if (base.GetDataPresent(format, autoconvert))
            {
                return true;
            }
            // CSV is reported present even though it was never stored, because GetData builds it.
            return format == DataFormats.CommaSeparatedValue;
        }

        public override string[] GetFormats(bool autoConvert)
        {
            if (_onlyCsv)
            {
                return new string[]{DataFormats.CommaSeparatedValue};
            }
            List<string> fList = new List<string>(base.GetFormats(autoConvert));
            // CSV is placed first so it leads the format list.
            fList.Insert(0, DataFormats.CommaSeparatedValue);
            return fList.ToArray();
        }

        public override object GetData(string format, bool autoConvert)
        {
            if (format == DataFormats.CommaSeparatedValue)
            {
                string s = _strValues;
                // The modifier check happens when the data is read, not when it is copied.
                if (Control.ModifierKeys == Keys.Control)
                {
                    s = _strFormulas;
                }
                return new MemoryStream(Encoding.UTF8.GetBytes(s));
            }
            return base.GetData(format, autoConvert);
        }
    }
}

// Stand-in for the TatukGIS GIS engine: the SQL-like filter of Loop/FindFirst (comparisons, LIKE, IN, BETWEEN, IS NULL, AND/OR/NOT) over shape fields.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace TatukGIS.NDK
{
    internal class TGIS_Query
    {
        private readonly List<string> tokens = new List<string>();
        private int pos;

        private TGIS_Query(string _query)
        {
            int i = 0;
            while (i < _query.Length)
            {
                char c = _query[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                int start = i;
                if (c == '\'')
                {
                    var sb = new StringBuilder("'");
                    i++;
                    while (i < _query.Length)
                    {
                        if (_query[i] == '\'' && i + 1 < _query.Length && _query[i + 1] == '\'') { sb.Append('\''); i += 2; }
                        else if (_query[i] == '\'') { i++; break; }
                        else sb.Append(_query[i++]);
                    }
                    tokens.Add(sb.ToString());
                    continue;
                }
                if (c == '[' || c == '"')
                {
                    char close = c == '[' ? ']' : '"';
                    int end = _query.IndexOf(close, i + 1);
                    if (end < 0) end = _query.Length;
                    tokens.Add("\u0001" + _query.Substring(i + 1, end - i - 1));
                    i = end + 1;
                    continue;
                }
                if (char.IsLetterOrDigit(c) || c == '_' || c == '.')
                {
                    while (i < _query.Length && (char.IsLetterOrDigit(_query[i]) || _query[i] == '_' || _query[i] == '.')) i++;
                    tokens.Add(_query.Substring(start, i - start));
                    continue;
                }
                if ((c == '<' || c == '>' || c == '!') && i + 1 < _query.Length && (_query[i + 1] == '=' || (c == '<' && _query[i + 1] == '>')))
                {
                    tokens.Add(_query.Substring(i, 2));
                    i += 2;
                    continue;
                }
                tokens.Add(c.ToString());
                i++;
            }
        }

        /// <summary>A predicate for the query string; an empty string matches every shape.</summary>
        public static Func<TGIS_Shape, bool> Parse(string _query)
        {
            if (string.IsNullOrWhiteSpace(_query)) return s => true;
            var q = new TGIS_Query(_query);
            var f = q.ParseOr();
            if (q.pos < q.tokens.Count)
                throw new EGIS_Exception(0, "Syntax error in query", _query, 0);
            return f;
        }

        private string Peek => pos < tokens.Count ? tokens[pos] : null;

        private bool Accept(string _word)
        {
            if (Peek != null && string.Equals(Peek, _word, StringComparison.OrdinalIgnoreCase)) { pos++; return true; }
            return false;
        }

        private Func<TGIS_Shape, bool> ParseOr()
        {
            var left = ParseAnd();
            while (Accept("OR")) { var l = left; var r = ParseAnd(); left = s => l(s) || r(s); }
            return left;
        }

        private Func<TGIS_Shape, bool> ParseAnd()
        {
            var left = ParseNot();
            while (Accept("AND")) { var l = left; var r = ParseNot(); left = s => l(s) && r(s); }
            return left;
        }

        private Func<TGIS_Shape, bool> ParseNot()
        {
            if (Accept("NOT")) { var f = ParseNot(); return s => !f(s); }
            if (Peek == "(")
            {
                int save = pos;
                pos++;
                try
                {
                    var f = ParseOr();
                    if (Accept(")")) return f;
                }
                catch (EGIS_Exception) { }
                pos = save;
            }
            return ParseComparison();
        }

        private Func<TGIS_Shape, bool> ParseComparison()
        {
            var left = ParseOperand();
            bool not = Accept("NOT");
            if (Accept("LIKE"))
            {
                var right = ParseOperand();
                return s =>
                {
                    var v = left(s);
                    var p = right(s);
                    if (v == null || p == null) return false;
                    var rx = "^" + Regex.Escape(Convert.ToString(p, CultureInfo.InvariantCulture)).Replace("%", ".*").Replace("_", ".") + "$";
                    return Regex.IsMatch(Convert.ToString(v, CultureInfo.InvariantCulture), rx, RegexOptions.IgnoreCase | RegexOptions.Singleline) != not;
                };
            }
            if (Accept("IN"))
            {
                Expect("(");
                var items = new List<Func<TGIS_Shape, object>> { ParseOperand() };
                while (Accept(",")) items.Add(ParseOperand());
                Expect(")");
                return s => items.Exists(it => Compare(left(s), it(s)) == 0) != not;
            }
            if (Accept("BETWEEN"))
            {
                var lo = ParseOperand();
                Expect("AND");
                var hi = ParseOperand();
                return s => (Compare(left(s), lo(s)) >= 0 && Compare(left(s), hi(s)) <= 0) != not;
            }
            if (!not && Accept("IS"))
            {
                bool isNot = Accept("NOT");
                Expect("NULL");
                return s => { var v = left(s); return (v == null || v is DBNull) != isNot; };
            }
            string op = Peek;
            if (op == "=" || op == "<>" || op == "!=" || op == "<" || op == ">" || op == "<=" || op == ">=")
            {
                pos++;
                var right = ParseOperand();
                return s =>
                {
                    int? c = Compare(left(s), right(s));
                    if (c == null) return false;
                    switch (op)
                    {
                        case "=": return c == 0;
                        case "<>":
                        case "!=": return c != 0;
                        case "<": return c < 0;
                        case ">": return c > 0;
                        case "<=": return c <= 0;
                        default: return c >= 0;
                    }
                };
            }
            throw new EGIS_Exception(0, "Syntax error in query", op, 0);
        }

        private void Expect(string _word)
        {
            if (!Accept(_word)) throw new EGIS_Exception(0, "Syntax error in query, expected " + _word, Peek, 0);
        }

        private Func<TGIS_Shape, object> ParseOperand()
        {
            string t = Peek;
            if (t == null) throw new EGIS_Exception(0, "Unexpected end of query", null, 0);
            pos++;
            if (t == "-" && Peek != null && double.TryParse(Peek, NumberStyles.Float, CultureInfo.InvariantCulture, out double neg)) { pos++; return s => -neg; }
            if (t.StartsWith("'")) { var str = t.Substring(1); return s => str; }
            if (t.StartsWith("\u0001")) { var name = t.Substring(1); return s => s.GetField(name); }
            if (double.TryParse(t, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) return s => d;
            if (string.Equals(t, "TRUE", StringComparison.OrdinalIgnoreCase)) return s => true;
            if (string.Equals(t, "FALSE", StringComparison.OrdinalIgnoreCase)) return s => false;
            if (string.Equals(t, "NULL", StringComparison.OrdinalIgnoreCase)) return s => null;
            return s => s.GetField(t);
        }

        /// <summary>Compares two values as numbers, booleans or dates where both sides allow it, else as text; null when a side is null.</summary>
        internal static int? Compare(object _a, object _b)
        {
            if (_a == null || _a is DBNull || _b == null || _b is DBNull) return null;
            if (_a is bool || _b is bool)
            {
                if (TryBool(_a, out bool x) && TryBool(_b, out bool y)) return x.CompareTo(y);
            }
            if (_a is DateTime || _b is DateTime)
            {
                if (TryDate(_a, out DateTime x) && TryDate(_b, out DateTime y)) return x.CompareTo(y);
            }
            if (TryNumber(_a, out double na) && TryNumber(_b, out double nb)) return na.CompareTo(nb);
            return string.CompareOrdinal(Convert.ToString(_a, CultureInfo.InvariantCulture), Convert.ToString(_b, CultureInfo.InvariantCulture));
        }

        private static bool TryBool(object _v, out bool _b)
        {
            if (_v is bool b) { _b = b; return true; }
            if (TryNumber(_v, out double d)) { _b = d != 0; return true; }
            return bool.TryParse(Convert.ToString(_v, CultureInfo.InvariantCulture), out _b);
        }

        private static bool TryDate(object _v, out DateTime _d)
        {
            if (_v is DateTime d) { _d = d; return true; }
            return DateTime.TryParse(Convert.ToString(_v, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.None, out _d);
        }

        private static bool TryNumber(object _v, out double _d)
        {
            _d = 0;
            if (_v is string str) return double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out _d);
            if (_v is IConvertible && !(_v is DateTime) && !(_v is bool) && !(_v is char))
            {
                _d = Convert.ToDouble(_v, CultureInfo.InvariantCulture);
                return true;
            }
            return false;
        }
    }
}

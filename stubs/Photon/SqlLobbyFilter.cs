// Part of the Photon server stand-in (the Photon server cannot be had here): evaluates the SQL-lobby
// filter a client sends with JoinRandomRoom against a room's lobby properties. Plain subset:
// comparisons `C0 < 12`, `C0 >= 3`, `C1 = 'x'` (=, ==, <>, !=, <, >, <=, >=; numbers or quoted
// strings on either side) joined by AND / OR / NOT with parentheses. A missing property never matches.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Hashtable = ExitGames.Client.Photon.Hashtable;

internal sealed class SqlLobbyFilter
{
    enum Kind { Ident, Number, Text, Op, LParen, RParen, And, Or, Not, End }
    struct Token { public Kind kind; public string text; public double number; }

    readonly List<Token> tokens = new List<Token>();
    readonly Hashtable props;
    int pos;

    SqlLobbyFilter(string filter, Hashtable props) { this.props = props; Tokenize(filter); }

    /// <summary>True when the room's lobby properties satisfy the filter. Throws FormatException for a filter it cannot read.</summary>
    public static bool Matches(string filter, Hashtable lobbyProperties)
    {
        if (string.IsNullOrWhiteSpace(filter)) return true;
        var f = new SqlLobbyFilter(filter, lobbyProperties ?? new Hashtable());
        bool result = f.Or();
        if (f.Peek.kind != Kind.End) throw new FormatException("unexpected '" + f.Peek.text + "'");
        return result;
    }

    void Tokenize(string s)
    {
        int i = 0;
        while (i < s.Length)
        {
            char c = s[i];
            if (char.IsWhiteSpace(c)) { i++; continue; }
            if (c == '(') { Add(Kind.LParen, "("); i++; continue; }
            if (c == ')') { Add(Kind.RParen, ")"); i++; continue; }
            if (c == '<' || c == '>' || c == '=' || c == '!')
            {
                string op = i + 1 < s.Length && (s[i + 1] == '=' || (c == '<' && s[i + 1] == '>')) ? s.Substring(i, 2) : c.ToString();
                if (op == "!") throw new FormatException("unknown operator '!'");
                Add(Kind.Op, op); i += op.Length; continue;
            }
            if (c == '\'')
            {
                var sb = new StringBuilder();
                i++;
                while (true)
                {
                    if (i >= s.Length) throw new FormatException("unterminated string");
                    if (s[i] == '\'') { if (i + 1 < s.Length && s[i + 1] == '\'') { sb.Append('\''); i += 2; continue; } i++; break; }
                    sb.Append(s[i++]);
                }
                Add(Kind.Text, sb.ToString()); continue;
            }
            // A number ends at its last digit or dot, so an exponent such as 1e3 is read as 1
            // followed by the name e3, and the filter is then rejected as unexpected input; SQL
            // reads 1e3 as one number.
            if (char.IsDigit(c) || c == '.' || (c == '-' && i + 1 < s.Length && (char.IsDigit(s[i + 1]) || s[i + 1] == '.')))
            {
                int start = i++;
                while (i < s.Length && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                string num = s.Substring(start, i - start);
                double d;
                if (!double.TryParse(num, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) throw new FormatException("bad number '" + num + "'");
                tokens.Add(new Token { kind = Kind.Number, text = num, number = d }); continue;
            }
            if (char.IsLetter(c) || c == '_')
            {
                int start = i;
                while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_')) i++;
                string word = s.Substring(start, i - start);
                switch (word.ToUpperInvariant())
                {
                    case "AND": Add(Kind.And, word); break;
                    case "OR": Add(Kind.Or, word); break;
                    case "NOT": Add(Kind.Not, word); break;
                    default: Add(Kind.Ident, word); break;
                }
                continue;
            }
            throw new FormatException("unexpected character '" + c + "'");
        }
        Add(Kind.End, "end of filter");
    }
    void Add(Kind k, string text) { tokens.Add(new Token { kind = k, text = text }); }

    Token Peek { get { return tokens[pos]; } }
    Token Next() { return tokens[pos++]; }

    bool Or()
    {
        bool v = And();
        while (Peek.kind == Kind.Or) { Next(); bool r = And(); v = v || r; }
        return v;
    }
    bool And()
    {
        bool v = Unary();
        while (Peek.kind == Kind.And) { Next(); bool r = Unary(); v = v && r; }
        return v;
    }
    bool Unary()
    {
        // NOT simply negates, and Compare gives false when either side is a missing property, so
        // NOT C5 = 1 is true for a room without C5. In SQL that comparison with a null value is
        // unknown and NOT keeps it unknown, so such a room would not match there.
        if (Peek.kind == Kind.Not) { Next(); return !Unary(); }
        if (Peek.kind == Kind.LParen)
        {
            Next();
            bool v = Or();
            if (Next().kind != Kind.RParen) throw new FormatException("missing ')'");
            return v;
        }
        object left = Operand();
        Token op = Next();
        if (op.kind != Kind.Op) throw new FormatException("expected a comparison operator, found '" + op.text + "'");
        object right = Operand();
        return Compare(left, op.text, right);
    }
    object Operand()
    {
        Token t = Next();
        switch (t.kind)
        {
            case Kind.Number: return t.number;
            case Kind.Text: return t.text;
            case Kind.Ident: return Lookup(t.text);
            default: throw new FormatException("expected a property or value, found '" + t.text + "'");
        }
    }

    object Lookup(string name)
    {
        if (props.ContainsKey(name)) return props[name];
        foreach (KeyValuePair<object, object> kv in props)
            if (kv.Key is string && string.Equals((string)kv.Key, name, StringComparison.OrdinalIgnoreCase)) return kv.Value;
        return null;
    }

    static bool Compare(object a, string op, object b)
    {
        if (a == null || b == null) return false;
        int c;
        if (IsNumber(a) && IsNumber(b))
            c = Convert.ToDouble(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(b, CultureInfo.InvariantCulture));
        else
            c = string.CompareOrdinal(Convert.ToString(a, CultureInfo.InvariantCulture), Convert.ToString(b, CultureInfo.InvariantCulture));
        switch (op)
        {
            case "=": case "==": return c == 0;
            case "<>": case "!=": return c != 0;
            case "<": return c < 0;
            case ">": return c > 0;
            case "<=": return c <= 0;
            case ">=": return c >= 0;
            default: throw new FormatException("unknown operator '" + op + "'");
        }
    }
    internal static bool IsNumber(object o)
    {
        return o is sbyte || o is byte || o is short || o is ushort || o is int || o is uint || o is long || o is ulong
            || o is float || o is double || o is decimal;
    }
}

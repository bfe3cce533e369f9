// Stand-in for SQL Server: turns the parsed T-SQL into SQLite SQL and works out the T-SQL type of
// every expression on the way (from the declared column types, CAST/CONVERT targets, literals,
// variables and parameters), so that results come back typed as SQL Server would type them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SqlServerStandIn
{
	enum TK { Unknown, Null, Binary, String, Bit, TinyInt, SmallInt, Int, BigInt, Decimal, Real, Float, DateTime }

	/// <summary>A T-SQL type: kind, string length (-1 max), numeric precision and scale.</summary>
	sealed class TType
	{
		public TK Kind;
		public int Length;
		public int Precision;
		public int Scale;

		public TType(TK kind, int length = 0, int precision = 0, int scale = 0) { Kind = kind; Length = length; Precision = precision; Scale = scale; }

		public static readonly TType Unknown = new TType(TK.Unknown), Null = new TType(TK.Null), Int = new TType(TK.Int),
			BigInt = new TType(TK.BigInt), Float = new TType(TK.Float), DateTime = new TType(TK.DateTime), Bit = new TType(TK.Bit);

		public static TType Str(int length) { return new TType(TK.String, length); }
		public static TType Dec(int precision, int scale) { return new TType(TK.Decimal, 0, Math.Min(38, Math.Max(1, precision)), Math.Min(38, Math.Max(0, scale))); }

		public bool IsInteger { get { return Kind >= TK.Bit && Kind <= TK.BigInt; } }
		public bool IsNumeric { get { return Kind >= TK.Bit && Kind <= TK.Float; } }
		public bool IsString { get { return Kind == TK.String; } }
		public bool IsKnown { get { return Kind != TK.Unknown && Kind != TK.Null; } }

		/// <summary>The type of a T-SQL type name; a character type without length is 1 long in a declaration and 30 in CAST/CONVERT.</summary>
		public static TType FromSpec(TypeSpec ts, bool inCast)
		{
			switch (ts.Name)
			{
				case "int": case "integer": return Int;
				case "bigint": return BigInt;
				case "smallint": return new TType(TK.SmallInt);
				case "tinyint": return new TType(TK.TinyInt);
				case "bit": return Bit;
				case "float": return ts.Length > 0 && ts.Length <= 24 ? new TType(TK.Real) : Float;
				case "real": return new TType(TK.Real);
				case "decimal": case "numeric": case "dec":
					return Dec(ts.Length > 0 ? ts.Length : 18, ts.Scale > 0 ? ts.Scale : 0);
				case "money": return Dec(19, 4);
				case "smallmoney": return Dec(10, 4);
				// Every character type here becomes the same string kind, so char and nchar values
				// are not padded to their declared length and Unicode and non-Unicode strings are
				// not told apart. SQL Server blank-pads char(n) and keeps nvarchar as a separate
				// type.
				case "char": case "varchar": case "nchar": case "nvarchar": case "sysname":
					return Str(ts.Length == -2 ? (inCast ? 30 : 1) : ts.Length);
				case "text": case "ntext": case "xml": return Str(-1);
				case "uniqueidentifier": return Str(36);
				// Every date and time type maps to the single datetime kind in this stub. SQL
				// Server keeps date, time, datetime2 and datetimeoffset as distinct types, each
				// with its own range and precision.
				case "datetime": case "smalldatetime": case "date": case "datetime2": case "datetimeoffset": case "time":
					return DateTime;
				case "binary": case "varbinary": case "image": case "timestamp": case "rowversion":
					return new TType(TK.Binary, ts.Length);
			}
			throw new EngineException("Column, parameter, or variable: Cannot find data type " + ts.Name + ".", 2715);
		}

		/// <summary>The type text stored as the SQLite declared type (read back by <see cref="FromDecl"/>).</summary>
		public static string Decl(TypeSpec ts)
		{
			string s = ts.Name;
			if (ts.Length == -1) s += "(max)";
			else if (ts.Length >= 0) s += "(" + ts.Length + (ts.Scale >= 0 ? "," + ts.Scale : "") + ")";
			return s;
		}

		public static TType FromDecl(string decl)
		{
			if (string.IsNullOrEmpty(decl)) return Unknown;
			TypeSpec ts = new TypeSpec();
			int i = decl.IndexOf('(');
			ts.Name = (i < 0 ? decl : decl.Substring(0, i)).Trim().ToLowerInvariant();
			if (i >= 0)
			{
				string[] args = decl.Substring(i + 1).TrimEnd(')', ' ').Split(',');
				ts.Length = args[0].Trim().Equals("max", StringComparison.OrdinalIgnoreCase) ? -1 : int.Parse(args[0].Trim(), CultureInfo.InvariantCulture);
				if (args.Length > 1) ts.Scale = int.Parse(args[1].Trim(), CultureInfo.InvariantCulture);
			}
			try { return FromSpec(ts, false); }
			catch (EngineException) { return Unknown; }
		}

		/// <summary>The type of a parameter value as the client sends it.</summary>
		public static TType OfValue(object v)
		{
			if (v == null || v is DBNull) return Null;
			if (v is string s) return Str(Math.Max(1, s.Length));
			if (v is int) return Int;
			if (v is long) return BigInt;
			if (v is short) return new TType(TK.SmallInt);
			if (v is byte) return new TType(TK.TinyInt);
			if (v is bool) return Bit;
			if (v is double || v is float) return Float;
			if (v is decimal d) return Dec(38, (decimal.GetBits(d)[3] >> 16) & 0xFF);
			if (v is System.DateTime) return DateTime;
			if (v is byte[]) return new TType(TK.Binary, -1);
			return Str(-1);
		}

		/// <summary>The type of a mix (UNION column, CASE result, COALESCE): the one of highest precedence.</summary>
		public static TType Combine(TType a, TType b)
		{
			if (!a.IsKnown) return b.Kind == TK.Null && a.Kind == TK.Unknown ? a : b;
			if (!b.IsKnown) return a;
			if (a.Kind == TK.Decimal && b.Kind == TK.Decimal)
			{
				int s = Math.Max(a.Scale, b.Scale);
				return Dec(Math.Max(a.Precision - a.Scale, b.Precision - b.Scale) + s, s);
			}
			if (a.Kind == TK.String && b.Kind == TK.String)
				return Str(a.Length == -1 || b.Length == -1 ? -1 : Math.Max(a.Length, b.Length));
			return a.Kind >= b.Kind ? a : b;
		}

		public static TType Arith(string op, TType a, TType b)
		{
			if (a.Kind == TK.Null) return b.IsKnown ? b : a;
			if (b.Kind == TK.Null) return a;
			if (a.Kind == TK.Unknown || b.Kind == TK.Unknown) return Unknown;
			TK k = a.Kind >= b.Kind ? a.Kind : b.Kind;
			if (k == TK.DateTime) return DateTime;
			// Two real operands give float here, and two tinyint or two smallint operands fall
			// through to int below. SQL Server keeps the operand type of higher precedence, so
			// real with real stays real and tinyint with tinyint stays tinyint.
			if (k == TK.Float || k == TK.Real) return Float;
			if (k == TK.Decimal)
			{
				int pa = a.Kind == TK.Decimal ? a.Precision : a.Kind == TK.BigInt ? 19 : 10, sa = a.Kind == TK.Decimal ? a.Scale : 0;
				int pb = b.Kind == TK.Decimal ? b.Precision : b.Kind == TK.BigInt ? 19 : 10, sb = b.Kind == TK.Decimal ? b.Scale : 0;
				int p, s;
				switch (op)
				{
					case "*": s = sa + sb; p = pa + pb + 1; break;
					case "/": s = Math.Max(6, sa + pb + 1); p = pa - sa + sb + s; break;
					default: s = Math.Max(sa, sb); p = Math.Max(pa - sa, pb - sb) + s + 1; break;
				}
				if (p > 38) { s = Math.Max(Math.Min(s, 6), s - (p - 38)); p = 38; }
				return Dec(p, s);
			}
			if (k == TK.BigInt) return BigInt;
			return Int;
		}
	}

	sealed class OutCol
	{
		public string Name;
		public TType Type;
		public OutCol(string name, TType type) { Name = name; Type = type; }
	}

	/// <summary>A table, view or CTE known to the translator.</summary>
	sealed class Relation
	{
		public string Name;
		public List<OutCol> Columns;
		public bool IsView;
		public string Identity;     // identity column, or null
	}

	sealed class Variable
	{
		public string Name;
		public TType Type;
		public object Value;        // SQLite-side value: long, double, string (datetime as ISO text), byte[] or null
	}

	/// <summary>An expression in SQLite form with its T-SQL type; constants (literals, variables, parameters) keep their value.</summary>
	sealed class Tx
	{
		public string Sql;
		public TType Type;
		public string Name;         // result column name of a plain column reference
		public bool IsConst;
		public bool IsLiteral;
		public object Value;
	}

	sealed class SelectResult
	{
		public string Sql;
		public List<OutCol> Columns = new List<OutCol>();
		public bool ColumnsKnown = true;
		public List<string> Assign;     // SELECT @v = ...: the variable of each column
	}

	sealed class Scope
	{
		public Scope Parent;
		public List<Tuple<string, List<OutCol>>> Sources = new List<Tuple<string, List<OutCol>>>();   // alias, columns (null: unknown)
		public Dictionary<string, Relation> Ctes;
	}

	/// <summary>Translates one statement. Constants bound as parameters go to <see cref="Binds"/> as @p0, @p1, ...</summary>
	sealed class Translator
	{
		readonly Engine engine;
		readonly Func<string, Variable> variables;     // null inside a view: no variables there
		public readonly List<object> Binds = new List<object>();

		public Translator(Engine engine, Func<string, Variable> variables) { this.engine = engine; this.variables = variables; }

		public static string Quote(string name) { return "[" + name + "]"; }

		static string Literal(object v)
		{
			if (v == null) return "NULL";
			if (v is string s) return "'" + s.Replace("'", "''") + "'";
			if (v is double d)
			{
				string r = d.ToString("R", CultureInfo.InvariantCulture);
				return r.IndexOfAny(new[] { '.', 'E', 'e' }) < 0 ? r + ".0" : r;
			}
			return Convert.ToString(v, CultureInfo.InvariantCulture);
		}

		string Bind(object v)
		{
			Binds.Add(v);
			return "@p" + (Binds.Count - 1);
		}

		/// <summary>A constant in SQL: inline when it came from a literal (views allow no parameters), else bound.</summary>
		Tx Const(object v, TType type, bool literal)
		{
			return new Tx { Sql = literal || v == null ? Literal(v) : Bind(v), Type = type, IsConst = true, IsLiteral = literal, Value = v };
		}

		// ------------------------------------------------------------ SELECT

		public SelectResult TranslateSelect(SelectStmt q, Scope parent)
		{
			StringBuilder sb = new StringBuilder();
			Scope scope = parent;
			if (q.With != null)
				sb.Append(TranslateWith(q.With, parent, out scope)).Append(' ');
			SelectResult result = null;
			Scope firstScope = null;
			for (int i = 0; i < q.Cores.Count; i++)
			{
				Scope coreScope;
				SelectResult r = TranslateCore(q.Cores[i], scope, out coreScope);
				if (i == 0)
				{
					result = r;
					firstScope = coreScope;
					sb.Append(r.Sql);
					continue;
				}
				if (r.Assign != null) throw new EngineException("A SELECT statement that assigns a value to a variable must not be combined with data-retrieval operations.", 141);
				if (result.ColumnsKnown && r.ColumnsKnown)
				{
					if (r.Columns.Count != result.Columns.Count)
						throw new EngineException("All queries combined using a UNION, INTERSECT or EXCEPT operator must have an equal number of expressions in their target lists.", 205);
					for (int c = 0; c < r.Columns.Count; c++)
						result.Columns[c].Type = TType.Combine(result.Columns[c].Type, r.Columns[c].Type);
				}
				else
					result.ColumnsKnown = false;
				sb.Append(' ').Append(q.Ops[i - 1]).Append(' ').Append(r.Sql);
			}
			if (q.OrderBy.Count > 0)
			{
				sb.Append(" ORDER BY ");
				for (int i = 0; i < q.OrderBy.Count; i++)
				{
					if (i > 0) sb.Append(", ");
					OrderItem o = q.OrderBy[i];
					string term = null;
					if (q.Cores.Count > 1 && result.ColumnsKnown && o.Value is ColumnExpr ce && ce.Parts[ce.Parts.Count - 1] != "*")
					{
						// ORDER BY over a UNION: by the position of the named output column
						string name = ce.Parts[ce.Parts.Count - 1];
						int idx = result.Columns.FindIndex(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
						if (idx >= 0) term = (idx + 1).ToString(CultureInfo.InvariantCulture);
					}
					if (term == null)
					{
						Tx t = TranslateExpr(o.Value, firstScope);
						term = t.Sql;
						if (t.Type.IsString) term += " COLLATE NOCASE";
					}
					sb.Append(term);
					if (o.Desc) sb.Append(" DESC");
				}
			}
			// A TOP on a query combined by UNION, INTERSECT or EXCEPT is dropped in this stub. SQL
			// Server applies it to the SELECT that carries it.
			if (q.Cores.Count == 1 && q.Cores[0].Top != null)
			{
				Tx top = TranslateExpr(q.Cores[0].Top, scope);
				sb.Append(" LIMIT ").Append(top.Sql);
			}
			result.Sql = sb.ToString();
			return result;
		}

		public string TranslateWith(List<Cte> with, Scope parent, out Scope scope)
		{
			scope = new Scope { Parent = parent, Ctes = new Dictionary<string, Relation>(StringComparer.OrdinalIgnoreCase) };
			StringBuilder sb = new StringBuilder("WITH ");
			Scope cteScope = scope;
			for (int i = 0; i < with.Count; i++)
			{
				Cte c = with[i];
				Relation rel = new Relation { Name = c.Name };
				cteScope.Ctes[c.Name] = rel;   // columns unknown while its own (recursive) body is read
				SelectResult r = TranslateSelect(c.Query, cteScope);
				if (r.ColumnsKnown)
				{
					rel.Columns = r.Columns;
					if (c.Columns != null)
						for (int k = 0; k < c.Columns.Count && k < rel.Columns.Count; k++)
							rel.Columns[k] = new OutCol(c.Columns[k], rel.Columns[k].Type);
				}
				if (i > 0) sb.Append(", ");
				sb.Append(Quote(c.Name));
				if (c.Columns != null) sb.Append('(').Append(string.Join(", ", c.Columns.Select(Quote))).Append(')');
				sb.Append(" AS (").Append(r.Sql).Append(')');
			}
			return sb.ToString();
		}

		SelectResult TranslateCore(SelectCore c, Scope parent, out Scope scope)
		{
			scope = new Scope { Parent = parent };
			SelectResult r = new SelectResult();
			List<string> from = new List<string>();
			foreach (TableSource ts in c.From)
				from.Add(TranslateSource(ts, scope, parent));
			StringBuilder sb = new StringBuilder("SELECT ");
			if (c.Distinct) sb.Append("DISTINCT ");
			List<string> items = new List<string>();
			foreach (SelectItem item in c.Items)
			{
				if (item.AssignTo != null)
				{
					if (r.Assign == null)
					{
						if (items.Count > 0) throw new EngineException("A SELECT statement that assigns a value to a variable must not be combined with data-retrieval operations.", 141);
						r.Assign = new List<string>();
					}
					Tx a = TranslateExpr(item.Value, scope);
					items.Add(a.Sql);
					r.Columns.Add(new OutCol("", a.Type));
					r.Assign.Add(item.AssignTo);
					continue;
				}
				if (r.Assign != null) throw new EngineException("A SELECT statement that assigns a value to a variable must not be combined with data-retrieval operations.", 141);
				if (item.Value is ColumnExpr star && star.Parts[star.Parts.Count - 1] == "*")
				{
					string qual = star.Parts.Count > 1 ? star.Parts[star.Parts.Count - 2] : null;
					bool found = false;
					foreach (Tuple<string, List<OutCol>> src in scope.Sources)
					{
						if (qual != null && !string.Equals(src.Item1, qual, StringComparison.OrdinalIgnoreCase)) continue;
						found = true;
						if (src.Item2 == null)
						{
							r.ColumnsKnown = false;
							items.Add(Quote(src.Item1) + ".*");
							continue;
						}
						foreach (OutCol col in src.Item2)
						{
							items.Add(Quote(src.Item1) + "." + Quote(col.Name));
							r.Columns.Add(new OutCol(col.Name, col.Type));
						}
					}
					if (!found)
					{
						if (qual != null) throw new EngineException("The column prefix '" + qual + "' does not match with a table name or alias name used in the query.", 107);
						throw new EngineException("Must specify table to select from.", 263);
					}
					continue;
				}
				Tx t = TranslateExpr(item.Value, scope);
				items.Add(item.Alias != null ? t.Sql + " AS " + Quote(item.Alias) : t.Sql);
				r.Columns.Add(new OutCol(item.Alias ?? t.Name ?? "", t.Type));
			}
			sb.Append(string.Join(", ", items));
			if (from.Count > 0) sb.Append(" FROM ").Append(string.Join(", ", from));
			if (c.Where != null) sb.Append(" WHERE ").Append(TranslateExpr(c.Where, scope).Sql);
			if (c.GroupBy.Count > 0)
			{
				Scope sc = scope;
				sb.Append(" GROUP BY ").Append(string.Join(", ", c.GroupBy.Select(g => TranslateExpr(g, sc).Sql)));
			}
			if (c.Having != null) sb.Append(" HAVING ").Append(TranslateExpr(c.Having, scope).Sql);
			r.Sql = sb.ToString();
			return r;
		}

		string TranslateSource(TableSource ts, Scope scope, Scope outer)
		{
			if (ts is NamedTable nt)
			{
				Relation rel = null;
				for (Scope s = scope; s != null && rel == null; s = s.Parent)
					if (s.Ctes != null) s.Ctes.TryGetValue(nt.Name, out rel);
				if (rel == null) rel = engine.FindRelation(nt.Name);
				if (rel == null) throw new EngineException("Invalid object name '" + nt.Name + "'.", 208);
				scope.Sources.Add(Tuple.Create(nt.Alias ?? nt.Name, rel.Columns));
				return Quote(nt.Name) + (nt.Alias != null ? " AS " + Quote(nt.Alias) : "");
			}
			if (ts is DerivedTable dt)
			{
				if (dt.Alias == null) throw new EngineException("Incorrect syntax near ')'.", 102);
				SelectResult r = TranslateSelect(dt.Query, outer);
				scope.Sources.Add(Tuple.Create(dt.Alias, r.ColumnsKnown ? r.Columns : null));
				return "(" + r.Sql + ") AS " + Quote(dt.Alias);
			}
			JoinSource j = (JoinSource)ts;
			string left = TranslateSource(j.Left, scope, outer);
			string right = TranslateSource(j.Right, scope, outer);
			if (j.Right is JoinSource) right = "(" + right + ")";
			// INNER JOIN is written CROSS JOIN ... ON: SQLite then keeps the written join order, which is the
			// order the queries were written for; left to itself it may pick a nested scan of the big tables.
			string sql = left + " " + (j.Kind == "INNER" || j.Kind == "CROSS" ? "CROSS" : j.Kind + " OUTER") + " JOIN " + right;
			if (j.On != null) sql += " ON " + TranslateExpr(j.On, scope).Sql;
			return sql;
		}

		// ------------------------------------------------------------ expressions

		public Tx TranslateExpr(Expr e, Scope scope)
		{
			switch (e)
			{
				case LiteralExpr lit: return TranslateLiteral(lit);
				case VarExpr v: return TranslateVariable(v.Name);
				case ColumnExpr c: return TranslateColumn(c, scope);
				case ParenExpr pe:
				{
					Tx inner = TranslateExpr(pe.Inner, scope);
					return new Tx { Sql = "(" + inner.Sql + ")", Type = inner.Type, IsConst = inner.IsConst, IsLiteral = inner.IsLiteral, Value = inner.Value };
				}
				case FuncExpr f: return TranslateFunction(f, scope);
				case CastExpr ce: return TranslateCast(ce, scope);
				case CaseExpr cs: return TranslateCase(cs, scope);
				case UnaryExpr u:
				{
					Tx o = TranslateExpr(u.Operand, scope);
					if (u.Op == "NOT") return new Tx { Sql = "(NOT " + o.Sql + ")", Type = TType.Bit };
					if (u.Op == "+") return o;
					return new Tx { Sql = "(" + u.Op + o.Sql + ")", Type = o.Type.IsKnown ? o.Type : TType.Unknown };
				}
				case BinaryExpr b: return TranslateBinary(b, scope);
				case BetweenExpr be:
				{
					Tx v = TranslateExpr(be.Value, scope), lo = TranslateExpr(be.Low, scope), hi = TranslateExpr(be.High, scope);
					Harmonize(ref v, ref lo);
					Harmonize(ref v, ref hi);
					string coll = v.Type.IsString && lo.Type.IsString && hi.Type.IsString ? " COLLATE NOCASE" : "";
					return new Tx { Sql = "(" + v.Sql + coll + (be.Not ? " NOT" : "") + " BETWEEN " + lo.Sql + " AND " + hi.Sql + ")", Type = TType.Bit };
				}
				case InExpr ie:
				{
					Tx v = TranslateExpr(ie.Value, scope);
					string list;
					bool allStrings = v.Type.IsString;
					if (ie.Query != null)
					{
						SelectResult r = TranslateSelect(ie.Query, scope);
						if (r.ColumnsKnown && r.Columns.Count != 1)
							throw new EngineException("Only one expression can be specified in the select list when the subquery is not introduced with EXISTS.", 116);
						allStrings &= r.ColumnsKnown && r.Columns[0].Type.IsString;
						list = r.Sql;
					}
					else
					{
						List<string> parts = new List<string>();
						foreach (Expr x in ie.List)
						{
							Tx vv = v, t = TranslateExpr(x, scope);
							Harmonize(ref vv, ref t);
							allStrings &= t.Type.IsString;
							parts.Add(t.Sql);
						}
						list = string.Join(", ", parts);
					}
					return new Tx { Sql = "(" + v.Sql + (allStrings ? " COLLATE NOCASE" : "") + (ie.Not ? " NOT" : "") + " IN (" + list + "))", Type = TType.Bit };
				}
				case IsNullExpr isn:
					return new Tx { Sql = "(" + TranslateExpr(isn.Value, scope).Sql + (isn.Not ? " IS NOT NULL)" : " IS NULL)"), Type = TType.Bit };
				case LikeExpr le:
				{
					Tx v = TranslateExpr(le.Value, scope), pat = TranslateExpr(le.Pattern, scope);
					// The pattern goes to SQLite's LIKE unchanged, and that LIKE knows only % and
					// _ as wildcards. Bracket sets such as [a-c] therefore match literally here,
					// unlike SQL Server's LIKE.
					return new Tx { Sql = "(" + v.Sql + (le.Not ? " NOT" : "") + " LIKE " + pat.Sql + ")", Type = TType.Bit };
				}
				case ExistsExpr ex:
					return new Tx { Sql = "EXISTS (" + TranslateSelect(ex.Query, scope).Sql + ")", Type = TType.Bit };
				case SubqueryExpr sq:
				{
					SelectResult r = TranslateSelect(sq.Query, scope);
					if (r.ColumnsKnown && r.Columns.Count != 1)
						throw new EngineException("Only one expression can be specified in the select list when the subquery is not introduced with EXISTS.", 116);
					return new Tx { Sql = "(" + r.Sql + ")", Type = r.ColumnsKnown ? r.Columns[0].Type : TType.Unknown };
				}
			}
			throw new EngineException("Incorrect syntax.", 102);
		}

		Tx TranslateLiteral(LiteralExpr lit)
		{
			object v = lit.Value;
			if (v == null) return new Tx { Sql = "NULL", Type = TType.Null, IsConst = true, IsLiteral = true };
			if (v is string s) return Const(s, TType.Str(Math.Max(1, s.Length)), true);
			// An integer literal outside the int range is typed bigint here. SQL Server types such
			// a constant as numeric with scale 0.
			if (v is long l) return new Tx { Sql = lit.Text, Type = l >= int.MinValue && l <= int.MaxValue ? TType.Int : TType.BigInt, IsConst = true, IsLiteral = true, Value = l };
			if (v is double d) return new Tx { Sql = Literal(d), Type = TType.Float, IsConst = true, IsLiteral = true, Value = d };
			decimal m = (decimal)v;
			int scale = (decimal.GetBits(m)[3] >> 16) & 0xFF;
			int digits = lit.Text.Count(char.IsDigit);
			// A decimal literal keeps its decimal type but its value is carried as a double, so
			// digits beyond double precision are lost. SQL Server keeps the exact decimal value.
			return new Tx { Sql = Literal((double)m), Type = TType.Dec(Math.Max(digits, scale), scale), IsConst = true, IsLiteral = true, Value = (double)m };
		}

		Tx TranslateVariable(string name)
		{
			string lower = name.ToLowerInvariant();
			if (lower == "@@identity") return Const(engine.LastIdentity, TType.Dec(38, 0), false);
			if (lower == "@@rowcount") return Const((long)engine.LastRowCount, TType.Int, false);
			// @@TRANCOUNT is only ever 0 or 1 in this stub. SQL Server counts each nested BEGIN
			// TRANSACTION.
			if (lower == "@@trancount") return Const(engine.InTransaction ? 1L : 0L, TType.Int, false);
			// @@ERROR is fixed at 0 here, while SQL Server gives the number of the error raised by
			// the last statement.
			if (lower == "@@error") return Const(0L, TType.Int, false);
			Variable v = variables == null ? null : variables(name);
			if (v == null)
			{
				if (variables == null) throw new EngineException("Variables are not allowed in views (\"" + name + "\").", 137);
				throw new EngineException("Must declare the scalar variable \"" + name + "\".", 137);
			}
			return Const(v.Value, v.Type, false);
		}

		Tx TranslateColumn(ColumnExpr c, Scope scope)
		{
			List<string> parts = c.Parts;
			string col = parts[parts.Count - 1];
			string qual = parts.Count > 1 ? parts[parts.Count - 2] : null;
			if (col == "*") throw new EngineException("Incorrect syntax near '*'.", 102);
			OutCol found = null;
			bool sourceFound = false;
			for (Scope s = scope; s != null && found == null && !sourceFound; s = s.Parent)
			{
				foreach (Tuple<string, List<OutCol>> src in s.Sources)
				{
					if (qual != null && !string.Equals(src.Item1, qual, StringComparison.OrdinalIgnoreCase)) continue;
					if (src.Item2 == null) { if (qual != null) sourceFound = true; continue; }
					OutCol oc = src.Item2.Find(x => string.Equals(x.Name, col, StringComparison.OrdinalIgnoreCase));
					if (oc != null) { found = oc; break; }
					if (qual != null) sourceFound = true;
				}
			}
			string sql = qual != null ? Quote(qual) + "." + Quote(col) : Quote(col);
			return new Tx { Sql = sql, Type = found != null ? found.Type : TType.Unknown, Name = col };
		}

		Tx TranslateBinary(BinaryExpr b, Scope scope)
		{
			Tx l = TranslateExpr(b.Left, scope), r = TranslateExpr(b.Right, scope);
			switch (b.Op)
			{
				case "AND":
				case "OR":
					return new Tx { Sql = "(" + l.Sql + " " + b.Op + " " + r.Sql + ")", Type = TType.Bit };
				case "=": case "<>": case "<": case ">": case "<=": case ">=":
				{
					Harmonize(ref l, ref r);
					string coll = l.Type.IsString && r.Type.IsString ? " COLLATE NOCASE" : "";
					return new Tx { Sql = "(" + l.Sql + " " + b.Op + " " + r.Sql + coll + ")", Type = TType.Bit };
				}
				case "+":
				{
					bool ls = l.Type.IsString, rs = r.Type.IsString;
					bool ln = l.Type.IsNumeric || l.Type.Kind == TK.DateTime, rn = r.Type.IsNumeric || r.Type.Kind == TK.DateTime;
					if ((ls && !rn) || (rs && !ln))
					{
						int len = l.Type.Length == -1 || r.Type.Length == -1 ? -1 : Math.Min(8000, (ls ? l.Type.Length : 30) + (rs ? r.Type.Length : 30));
						return new Tx { Sql = "(" + l.Sql + " || " + r.Sql + ")", Type = TType.Str(len) };
					}
					if (l.Type.Kind == TK.Unknown && (r.Type.Kind == TK.Unknown || r.Type.Kind == TK.Null)
						|| r.Type.Kind == TK.Unknown && l.Type.Kind == TK.Null)
						return new Tx { Sql = "tsql_add(" + l.Sql + ", " + r.Sql + ")", Type = TType.Unknown };
					return new Tx { Sql = "(" + l.Sql + " + " + r.Sql + ")", Type = TType.Arith("+", l.Type, r.Type) };
				}
				case "-": case "*": case "/": case "%":
					return new Tx { Sql = "(" + l.Sql + " " + b.Op + " " + r.Sql + ")", Type = TType.Arith(b.Op, l.Type, r.Type) };
				case "&": case "|":
					return new Tx { Sql = "(" + l.Sql + " " + b.Op + " " + r.Sql + ")", Type = TType.Arith(b.Op, l.Type, r.Type) };
				case "^":
					return new Tx { Sql = "((" + l.Sql + " | " + r.Sql + ") - (" + l.Sql + " & " + r.Sql + "))", Type = TType.Arith(b.Op, l.Type, r.Type) };
			}
			throw new EngineException("Incorrect syntax near '" + b.Op + "'.", 102);
		}

		/// <summary>
		/// The implicit conversion T-SQL makes when two values of different types are compared: a string
		/// against a datetime becomes a datetime (stored as ISO text), a string against a number a number.
		/// </summary>
		void Harmonize(ref Tx a, ref Tx b)
		{
			if (a.Type.Kind == TK.DateTime && (b.Type.IsString || b.Type.Kind == TK.Unknown && b.IsConst)) b = ToDateTime(b);
			else if (b.Type.Kind == TK.DateTime && (a.Type.IsString || a.Type.Kind == TK.Unknown && a.IsConst)) a = ToDateTime(a);
			else if (a.Type.IsNumeric && b.Type.IsString) b = ToNumber(b);
			else if (b.Type.IsNumeric && a.Type.IsString) a = ToNumber(a);
		}

		Tx ToDateTime(Tx t)
		{
			if (t.IsConst)
			{
				object v = t.Value == null ? null : Engine.ToDateTimeText(t.Value);
				return Const(v, TType.DateTime, t.IsLiteral);
			}
			return new Tx { Sql = "tsql_dt(" + t.Sql + ")", Type = TType.DateTime };
		}

		Tx ToNumber(Tx t)
		{
			if (t.IsConst)
			{
				object v = t.Value == null ? null : Engine.ToNumber(t.Value);
				return Const(v, v is double ? TType.Float : TType.BigInt, t.IsLiteral);
			}
			return new Tx { Sql = "tsql_num(" + t.Sql + ")", Type = TType.Float };
		}

		Tx TranslateCase(CaseExpr cs, Scope scope)
		{
			StringBuilder sb = new StringBuilder("CASE");
			Tx operand = null;
			if (cs.Operand != null)
			{
				operand = TranslateExpr(cs.Operand, scope);
				sb.Append(' ').Append(operand.Sql);
			}
			TType type = TType.Null;
			foreach (Expr[] w in cs.Whens)
			{
				Tx cond = TranslateExpr(w[0], scope);
				if (operand != null)
				{
					Tx o = operand;
					Harmonize(ref o, ref cond);
					if (cond.Type.IsString && operand.Type.IsString) cond.Sql += " COLLATE NOCASE";
				}
				Tx res = TranslateExpr(w[1], scope);
				type = TType.Combine(type, res.Type);
				sb.Append(" WHEN ").Append(cond.Sql).Append(" THEN ").Append(res.Sql);
			}
			if (cs.Else != null)
			{
				Tx el = TranslateExpr(cs.Else, scope);
				type = TType.Combine(type, el.Type);
				sb.Append(" ELSE ").Append(el.Sql);
			}
			sb.Append(" END");
			return new Tx { Sql = sb.ToString(), Type = type };
		}

		Tx TranslateCast(CastExpr ce, Scope scope)
		{
			TType target = TType.FromSpec(ce.Type, true);
			Tx v = TranslateExpr(ce.Value, scope);
			int style = 0;
			if (ce.Style != null)
			{
				Tx st = TranslateExpr(ce.Style, scope);
				if (!st.IsConst || !(st.Value is long)) throw new EngineException("Argument data type is invalid for argument 3 of convert function.", 8116);
				style = (int)(long)st.Value;
			}
			string x = v.Sql, sql;
			switch (target.Kind)
			{
				case TK.Bit:
					sql = "tsql_bit(" + x + ")";
					break;
				case TK.TinyInt: case TK.SmallInt: case TK.Int: case TK.BigInt:
					sql = v.Type.IsNumeric && v.Type.Kind != TK.Decimal ? "CAST(" + x + " AS INTEGER)" : "tsql_int(" + x + ")";
					break;
				case TK.Real: case TK.Float:
					sql = v.Type.IsNumeric ? "CAST(" + x + " AS REAL)" : "tsql_float(" + x + ")";
					break;
				case TK.Decimal:
					sql = "tsql_round(" + x + ", " + target.Scale + ")";
					break;
				case TK.String:
					switch (v.Type.Kind)
					{
						// The CONVERT style is applied only to datetime-to-string conversions
						// here. SQL Server also honours styles when converting float and money to
						// strings.
						case TK.DateTime: sql = "tsql_dtstr(" + x + ", " + style + ")"; break;
						case TK.Decimal: sql = "tsql_decstr(" + x + ", " + v.Type.Scale + ")"; break;
						case TK.Float: case TK.Real: sql = "tsql_fltstr(" + x + ")"; break;
						case TK.String: sql = x; break;
						case TK.Bit: case TK.TinyInt: case TK.SmallInt: case TK.Int: case TK.BigInt: sql = "CAST(" + x + " AS TEXT)"; break;
						default: sql = "tsql_str(" + x + ")"; break;
					}
					// Numbers that are too long for the target string are cut to its length here.
					// SQL Server gives '*' for an integer and raises an overflow error for a
					// decimal.
					if (target.Length > 0) sql = "substr(" + sql + ", 1, " + target.Length + ")";
					break;
				case TK.DateTime:
					if (v.Type.Kind == TK.DateTime) sql = x;
					else if (v.IsConst && v.Value is string) return ToDateTime(v);
					else sql = "tsql_dt(" + x + ")";
					break;
				case TK.Binary:
					sql = "CAST(" + x + " AS BLOB)";
					break;
				default:
					throw new EngineException("Explicit conversion to " + ce.Type.Name + " is not allowed.", 529);
			}
			return new Tx { Sql = sql, Type = target };
		}

		Tx TranslateFunction(FuncExpr f, Scope scope)
		{
			List<Tx> a = f.Args.Select(x => TranslateExpr(x, scope)).ToList();
			string args = string.Join(", ", a.Select(x => x.Sql));
			string distinct = f.Distinct ? "DISTINCT " : "";
			TType t0 = a.Count > 0 ? a[0].Type : TType.Unknown;
			switch (f.Name)
			{
				case "count":
				case "count_big":
					return new Tx { Sql = "count(" + (f.Star ? "*" : distinct + args) + ")", Type = f.Name == "count" ? TType.Int : TType.BigInt };
				case "sum":
				{
					TType t = t0.Kind == TK.BigInt ? TType.BigInt : t0.IsInteger ? TType.Int : t0.Kind == TK.Decimal ? TType.Dec(38, t0.Scale)
						: t0.Kind == TK.Float || t0.Kind == TK.Real ? TType.Float : TType.Unknown;
					return new Tx { Sql = "sum(" + distinct + args + ")", Type = t };
				}
				case "avg":
					if (t0.IsInteger)
						return new Tx { Sql = "CAST(avg(" + distinct + args + ") AS INTEGER)", Type = t0.Kind == TK.BigInt ? TType.BigInt : TType.Int };
					return new Tx
					{
						Sql = "avg(" + distinct + args + ")",
						Type = t0.Kind == TK.Decimal ? TType.Dec(38, Math.Max(6, t0.Scale)) : t0.Kind == TK.Float || t0.Kind == TK.Real ? TType.Float : TType.Unknown
					};
				case "min":
				case "max":
					return new Tx { Sql = f.Name + "(" + distinct + args + ")", Type = t0 };
				case "isnull":
					return new Tx { Sql = "ifnull(" + args + ")", Type = t0.Kind == TK.Null && a.Count > 1 ? a[1].Type : t0 };
				case "coalesce":
					return new Tx { Sql = "coalesce(" + args + ")", Type = a.Aggregate(TType.Null, (t, x) => TType.Combine(t, x.Type)) };
				case "nullif":
					return new Tx { Sql = "nullif(" + args + ")", Type = t0 };
				case "len":
					return new Tx { Sql = "length(rtrim(" + args + "))", Type = TType.Int };
				case "datalength":
					// SQLite's length counts the characters of text, so a string gives its
					// character count here. SQL Server's DATALENGTH gives bytes, which is twice
					// the character count for nvarchar.
					return new Tx { Sql = "length(" + args + ")", Type = TType.Int };
				case "substring":
					return new Tx { Sql = "substr(" + args + ")", Type = TType.Str(t0.IsString ? t0.Length : 30) };
				case "left":
					return new Tx { Sql = "substr(" + a[0].Sql + ", 1, " + a[1].Sql + ")", Type = TType.Str(t0.IsString ? t0.Length : 30) };
				case "right":
					return new Tx { Sql = "tsql_right(" + args + ")", Type = TType.Str(t0.IsString ? t0.Length : 30) };
				case "upper": case "lower": case "ltrim": case "rtrim": case "replace":
					return new Tx { Sql = f.Name + "(" + args + ")", Type = TType.Str(t0.IsString ? t0.Length : -1) };
				case "charindex":
					// Any third argument, the start position, is ignored in this stub, while SQL
					// Server starts the search at that position.
					return new Tx { Sql = "instr(" + a[1].Sql + ", " + a[0].Sql + ")", Type = TType.Int };
				case "abs":
					return new Tx { Sql = "abs(" + args + ")", Type = t0 };
				case "round":
					return new Tx { Sql = "tsql_round(" + a[0].Sql + ", " + a[1].Sql + ")", Type = t0.IsInteger ? TType.Int : t0 };
				case "getdate": case "sysdatetime": case "current_timestamp":
					return new Tx { Sql = "tsql_now()", Type = TType.DateTime };
				// IDENT_CURRENT ignores its table argument here and returns the last identity of
				// this engine. SQL Server gives the last identity generated for the named table in
				// any session.
				case "scope_identity":
				case "ident_current":
					return Const(engine.LastIdentity, TType.Dec(38, 0), false);
				case "year":
					return new Tx { Sql = "CAST(strftime('%Y', " + args + ") AS INTEGER)", Type = TType.Int };
				case "month":
					return new Tx { Sql = "CAST(strftime('%m', " + args + ") AS INTEGER)", Type = TType.Int };
				case "day":
					return new Tx { Sql = "CAST(strftime('%d', " + args + ") AS INTEGER)", Type = TType.Int };
			}
			return new Tx { Sql = f.Name + "(" + (f.Star ? "*" : distinct + args) + ")", Type = TType.Unknown };
		}
	}
}

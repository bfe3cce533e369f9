// Stand-in for SQL Server: the SQL engine. Runs each T-SQL batch on a SQLite database file,
// translating the T-SQL the project sends (TSqlParser.cs, TSqlTranslator.cs), and hands back
// results typed as SQL Server would type them. Datetimes are kept in SQLite as ISO text
// "yyyy-MM-dd HH:mm:ss.fff"; text columns compare without regard to case (COLLATE NOCASE).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
	/// <summary>One result column: name, CLR type of its values, and precision/scale for decimals.</summary>
	public sealed class ColumnInfo
	{
		public string Name;
		public Type Type;
		public int Precision;
		public int Scale;
	}

	/// <summary>A result set; a null cell is SQL NULL.</summary>
	public sealed class ResultSet
	{
		public List<ColumnInfo> Columns = new List<ColumnInfo>();
		public List<object[]> Rows = new List<object[]>();
	}

	/// <summary>What one statement of a batch gave: rows, or a count of rows affected (-1 for none).</summary>
	public sealed class StatementResult
	{
		public ResultSet ResultSet;
		public int RowsAffected = -1;
	}

	/// <summary>An error as SQL Server would report it: message and error number.</summary>
	public sealed class EngineException : Exception
	{
		public EngineException(string message, int number = 50000) : base(message) { Number = number; }
		public int Number;
	}

	/// <summary>The T-SQL engine over one SQLite database file.</summary>
	public sealed class Engine
	{
		const string ViewTable = "_tsql_views";
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		/// <summary>
		/// All callers share this one connection, so a transaction begun in one Execute call stays
		/// open across later calls from any caller until it ends, where SQL Server gives each
		/// connection its own transaction.
		/// </summary>
		readonly SqliteConnection conn;
		readonly object sync = new object();
		readonly Dictionary<string, Relation> relations = new Dictionary<string, Relation>(StringComparer.OrdinalIgnoreCase);
		EngineException pendingError;

		internal object LastIdentity;       // @@IDENTITY / SCOPE_IDENTITY(): long or null
		internal int LastRowCount;
		internal bool InTransaction { get { return !conn.AutoCommit(); } }

		/// <summary>Opens the database; when the file is absent, creates it from the T-SQL schema (batches split on GO).</summary>
		public Engine(string databasePath, string schemaPath)
		{
			bool create = !File.Exists(databasePath);
			conn = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = databasePath, Pooling = false }.ToString());
			conn.Open();
			RegisterFunctions();
			// With synchronous off, SQLite does not wait for writes to reach the disk, so a power
			// loss or OS crash can lose committed data or corrupt the file; SQL Server's commits
			// are durable.
			Run("PRAGMA synchronous=OFF");
			if (!create)
			{
				LoadCatalog();
				return;
			}
			try
			{
				Run("CREATE TABLE " + ViewTable + " (name TEXT PRIMARY KEY COLLATE NOCASE, source TEXT)");
				Run("BEGIN");
				foreach (string batch in Regex.Split(File.ReadAllText(schemaPath), @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
					if (batch.Trim().Length > 0)
						Execute(batch, null);
				Run("COMMIT");
			}
			catch
			{
				conn.Close();
				SqliteConnection.ClearAllPools();
				foreach (string f in new[] { databasePath, databasePath + "-journal" })
					if (File.Exists(f)) File.Delete(f);
				throw;
			}
		}

		/// <summary>Runs a batch; parameter names carry their '@'. Throws <see cref="EngineException"/> on any error.</summary>
		public List<StatementResult> Execute(string sql, IDictionary<string, object> parameters)
		{
			lock (sync)
			{
				Dictionary<string, Variable> vars = new Dictionary<string, Variable>(StringComparer.OrdinalIgnoreCase);
				if (parameters != null)
					foreach (KeyValuePair<string, object> kv in parameters)
					{
						string name = kv.Key.StartsWith("@") ? kv.Key : "@" + kv.Key;
						vars[name] = new Variable { Name = name, Type = TType.OfValue(kv.Value), Value = ToDb(kv.Value) };
					}
				List<StatementResult> results = new List<StatementResult>();
				pendingError = null;
				try
				{
					// Here the first failing statement ends the whole batch, and the results of
					// the statements before it are lost. SQL Server, with XACT_ABORT OFF by
					// default, ends only the failing statement for errors such as a key violation,
					// runs the rest of the batch and returns the earlier results.
					foreach (Statement st in Parser.ParseBatch(sql))
						RunStatement(st, vars, results);
				}
				catch (SqliteException e)
				{
					EngineException pe = pendingError;
					pendingError = null;
					if (pe != null) throw pe;
					Match m = Regex.Match(e.Message, @"^SQLite Error \d+: '(.*)'\.?$", RegexOptions.Singleline);
					string message = m.Success ? m.Groups[1].Value : e.Message;
					int number = message.StartsWith("no such column") ? 207 : message.StartsWith("no such table") ? 208
						: message.StartsWith("ambiguous column") ? 209 : 50000;
					// Other SQLite errors, constraint failures among them, carry number 50000
					// here, where SQL Server reports for example 2627 for a duplicate primary key,
					// 2601 for a duplicate in a unique index and 515 for NULL in a NOT NULL
					// column.
					throw new EngineException(message, number);
				}
				return results;
			}
		}

		internal Relation FindRelation(string name)
		{
			Relation r;
			return relations.TryGetValue(name, out r) ? r : null;
		}

		// ------------------------------------------------------------ statements

		void RunStatement(Statement st, Dictionary<string, Variable> vars, List<StatementResult> results)
		{
			Func<string, Variable> lookup = n => { Variable v; return vars.TryGetValue(n, out v) ? v : null; };
			Translator tr = new Translator(this, lookup);
			switch (st)
			{
				case SelectStatement s:
				{
					SelectResult r = tr.TranslateSelect(s.Query, null);
					if (r.Assign != null)
					{
						List<Variable> targets = r.Assign.Select(n => lookup(n) ?? throw new EngineException("Must declare the scalar variable \"" + n + "\".", 137)).ToList();
						object[] last = null;
						int count = 0;
						using (SqliteDataReader rd = Command(r.Sql, tr.Binds).ExecuteReader())
							while (rd.Read())
							{
								last = new object[rd.FieldCount];
								rd.GetValues(last);
								count++;
							}
						if (last != null)
							for (int i = 0; i < targets.Count; i++)
								targets[i].Value = ConvertValue(last[i], r.Columns[i].Type, targets[i].Type);
						LastRowCount = count;
						return;
					}
					ResultSet rs;
					using (SqliteDataReader rd = Command(r.Sql, tr.Binds).ExecuteReader())
						rs = Materialize(rd, r);
					LastRowCount = rs.Rows.Count;
					results.Add(new StatementResult { ResultSet = rs });
					return;
				}
				case DeclareStatement d:
					foreach (Tuple<string, TypeSpec, Expr> v in d.Vars)
					{
						if (vars.ContainsKey(v.Item1))
							throw new EngineException("The variable name '" + v.Item1 + "' has already been declared. Variable names must be unique within a query batch or stored procedure.", 134);
						Variable nv = new Variable { Name = v.Item1, Type = TType.FromSpec(v.Item2, false) };
						if (v.Item3 != null) nv.Value = Evaluate(v.Item3, nv.Type, lookup);
						vars[v.Item1] = nv;
					}
					return;
				case SetVarStatement sv:
				{
					Variable v = lookup(sv.Name) ?? throw new EngineException("Must declare the scalar variable \"" + sv.Name + "\".", 137);
					v.Value = Evaluate(sv.Value, v.Type, lookup);
					return;
				}
				case NoopStatement _:
					return;
				case InsertStatement ins:
					results.Add(new StatementResult { RowsAffected = RunInsert(ins, tr) });
					return;
				case DeleteStatement del:
				{
					Relation rel = Require(del.Table);
					Scope sc = new Scope();
					sc.Sources.Add(Tuple.Create(del.Table, rel.Columns));
					string sql = "DELETE FROM " + Translator.Quote(del.Table) + (del.Where != null ? " WHERE " + tr.TranslateExpr(del.Where, sc).Sql : "");
					results.Add(new StatementResult { RowsAffected = LastRowCount = Command(sql, tr.Binds).ExecuteNonQuery() });
					return;
				}
				case UpdateStatement up:
				{
					Relation rel = Require(up.Table);
					Scope sc = new Scope();
					sc.Sources.Add(Tuple.Create(up.Table, rel.Columns));
					List<string> sets = new List<string>();
					foreach (Tuple<string, Expr> set in up.Sets)
					{
						OutCol col = rel.Columns.Find(c => string.Equals(c.Name, set.Item1, StringComparison.OrdinalIgnoreCase))
							?? throw new EngineException("Invalid column name '" + set.Item1 + "'.", 207);
						sets.Add(Translator.Quote(col.Name) + " = " + ValueFor(col, set.Item2, tr, sc));
					}
					string sql = "UPDATE " + Translator.Quote(up.Table) + " SET " + string.Join(", ", sets)
						+ (up.Where != null ? " WHERE " + tr.TranslateExpr(up.Where, sc).Sql : "");
					results.Add(new StatementResult { RowsAffected = LastRowCount = Command(sql, tr.Binds).ExecuteNonQuery() });
					return;
				}
				case CreateTableStatement ct:
					CreateTable(ct);
					return;
				case CreateViewStatement cv:
				{
					if (relations.ContainsKey(cv.Name)) throw new EngineException("There is already an object named '" + cv.Name + "' in the database.", 2714);
					SelectResult r = new Translator(this, null).TranslateSelect(cv.Query, null);
					Run("CREATE VIEW " + Translator.Quote(cv.Name) + " AS " + r.Sql);
					Command("INSERT INTO " + ViewTable + " (name, source) VALUES (@p0, @p1)", new List<object> { cv.Name, cv.Source }).ExecuteNonQuery();
					relations[cv.Name] = new Relation { Name = cv.Name, Columns = r.ColumnsKnown ? r.Columns : null, IsView = true };
					return;
				}
				case CreateIndexStatement ci:
					// SQLite index names must be unique across the whole database, so two tables
					// cannot have indexes of the same name here, while SQL Server requires them
					// unique only within a table.
					Run("CREATE " + (ci.Unique ? "UNIQUE " : "") + "INDEX " + Translator.Quote(ci.Name) + " ON " + Translator.Quote(ci.Table)
						+ " (" + string.Join(", ", ci.Columns.Select(Translator.Quote)) + ")");
					return;
				case DropStatement dr:
				{
					if (dr.Kind != "INDEX")
					{
						Relation rel = FindRelation(dr.Name);
						if (rel == null || rel.IsView != (dr.Kind == "VIEW"))
						{
							if (dr.IfExists) return;
							throw new EngineException("Cannot drop the " + dr.Kind.ToLowerInvariant() + " '" + dr.Name + "', because it does not exist or you do not have permission.", 3701);
						}
						relations.Remove(dr.Name);
						if (rel.IsView) Command("DELETE FROM " + ViewTable + " WHERE name = @p0", new List<object> { dr.Name }).ExecuteNonQuery();
					}
					Run("DROP " + dr.Kind + (dr.IfExists ? " IF EXISTS " : " ") + Translator.Quote(dr.Name));
					return;
				}
				case TransactionStatement tx:
					// A BEGIN inside an open transaction fails in SQLite, while SQL Server nests
					// it, raising @@TRANCOUNT, and commits only at the outermost COMMIT.
					if (tx.Kind == "BEGIN") Run("BEGIN");
					else if (!InTransaction)
						throw new EngineException("The " + tx.Kind + " TRANSACTION request has no corresponding BEGIN TRANSACTION.", tx.Kind == "COMMIT" ? 3902 : 3903);
					else Run(tx.Kind);
					return;
			}
			throw new EngineException("Statement not supported.", 102);
		}

		Relation Require(string table)
		{
			Relation rel = FindRelation(table);
			if (rel == null || rel.Columns == null) throw new EngineException("Invalid object name '" + table + "'.", 208);
			return rel;
		}

		/// <summary>The SQL of a value stored into a column: a datetime column gets ISO text.</summary>
		static string ValueFor(OutCol col, Expr value, Translator tr, Scope sc)
		{
			Tx t = tr.TranslateExpr(value, sc);
			if (col.Type.Kind == TK.DateTime && t.Type.Kind != TK.DateTime && t.Type.Kind != TK.Null)
				return "tsql_dt(" + t.Sql + ")";
			return t.Sql;
		}

		int RunInsert(InsertStatement ins, Translator tr)
		{
			Relation rel = Require(ins.Table);
			List<OutCol> cols;
			// Naming the identity column in the insert list stores the given value here, where SQL
			// Server rejects it with error 544 unless IDENTITY_INSERT is ON.
			if (ins.Columns != null)
				cols = ins.Columns.Select(n => rel.Columns.Find(c => string.Equals(c.Name, n, StringComparison.OrdinalIgnoreCase))
					?? throw new EngineException("Invalid column name '" + n + "'.", 207)).ToList();
			else
				cols = rel.Columns.Where(c => !string.Equals(c.Name, rel.Identity, StringComparison.OrdinalIgnoreCase)).ToList();
			StringBuilder sb = new StringBuilder();
			Scope scope = null;
			if (ins.With != null) sb.Append(tr.TranslateWith(ins.With, null, out scope)).Append(' ');
			sb.Append("INSERT INTO ").Append(Translator.Quote(rel.Name)).Append(" (").Append(string.Join(", ", cols.Select(c => Translator.Quote(c.Name)))).Append(") ");
			if (ins.Rows != null)
			{
				sb.Append("VALUES ");
				for (int r = 0; r < ins.Rows.Count; r++)
				{
					List<Expr> row = ins.Rows[r];
					if (row.Count != cols.Count)
						throw new EngineException("There are " + (row.Count < cols.Count ? "fewer" : "more") + " columns in the INSERT statement than values specified in the VALUES clause.", 109);
					sb.Append(r > 0 ? ", (" : "(");
					for (int i = 0; i < row.Count; i++)
						sb.Append(i > 0 ? ", " : "").Append(ValueFor(cols[i], row[i], tr, new Scope()));
					sb.Append(')');
				}
			}
			else
			{
				SelectResult q = tr.TranslateSelect(ins.Query, scope);
				if (q.ColumnsKnown && q.Columns.Count != cols.Count)
					throw new EngineException("The select list for the INSERT statement contains " + (q.Columns.Count < cols.Count ? "fewer" : "more") + " items than the insert list.", 120);
				sb.Append(q.Sql);
			}
			int n = Command(sb.ToString(), tr.Binds).ExecuteNonQuery();
			LastRowCount = n;
			if (rel.Identity != null && n > 0)
				LastIdentity = Command("SELECT last_insert_rowid()", null).ExecuteScalar();
			return n;
		}

		void CreateTable(CreateTableStatement ct)
		{
			if (relations.ContainsKey(ct.Name)) throw new EngineException("There is already an object named '" + ct.Name + "' in the database.", 2714);
			List<string> defs = new List<string>();
			Relation rel = new Relation { Name = ct.Name, Columns = new List<OutCol>() };
			foreach (ColumnDef c in ct.Columns)
			{
				TType t = TType.FromSpec(c.Type, false);
				rel.Columns.Add(new OutCol(c.Name, t));
				string def;
				if (c.Identity)
				{
					// an identity is SQLite's rowid alias; its declared type "integer" reads back as int
					def = Translator.Quote(c.Name) + " INTEGER PRIMARY KEY AUTOINCREMENT";
					rel.Identity = c.Name;
				}
				else
				{
					def = Translator.Quote(c.Name) + " " + TType.Decl(c.Type);
					// SQLite's NOCASE folds only the ASCII letters A to Z, so non-ASCII letters
					// with case, such as accented Latin ones, compare by case here, unlike in SQL
					// Server's case-insensitive collations.
					if (t.IsString) def += " COLLATE NOCASE";
					if (c.NotNull) def += " NOT NULL";
					if (c.PrimaryKey) def += " PRIMARY KEY";
					if (c.Default != null) def += " DEFAULT (" + new Translator(this, null).TranslateExpr(c.Default, new Scope()).Sql + ")";
				}
				defs.Add(def);
			}
			// Whenever the table has an identity column, the table-level PRIMARY KEY is left out.
			// If that key names other columns, their uniqueness goes unchecked here, while SQL
			// Server creates the key.
			if (ct.PrimaryKey != null && rel.Identity == null)
				defs.Add("PRIMARY KEY (" + string.Join(", ", ct.PrimaryKey.Select(Translator.Quote)) + ")");
			Run("CREATE TABLE " + Translator.Quote(ct.Name) + " (" + string.Join(", ", defs) + ")");
			relations[ct.Name] = rel;
		}

		/// <summary>Value of an expression (DECLARE ... = x, SET @v = x), converted to the variable's type.</summary>
		object Evaluate(Expr e, TType target, Func<string, Variable> lookup)
		{
			Translator tr = new Translator(this, lookup);
			Tx t = tr.TranslateExpr(e, new Scope());
			object v = Command("SELECT " + t.Sql, tr.Binds).ExecuteScalar();
			return ConvertValue(v, t.Type, target);
		}

		/// <summary>Tables from SQLite's own catalog (declared types are the T-SQL ones), views from their T-SQL source.</summary>
		void LoadCatalog()
		{
			List<string> tables = new List<string>();
			using (SqliteDataReader rd = Command("SELECT name, sql FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite%' AND name <> '" + ViewTable + "'", null).ExecuteReader())
				while (rd.Read())
				{
					tables.Add(rd.GetString(0));
					relations[rd.GetString(0)] = new Relation { Name = rd.GetString(0), Columns = new List<OutCol>(), Identity = rd.GetString(1).IndexOf("AUTOINCREMENT", StringComparison.OrdinalIgnoreCase) >= 0 ? "" : null };
				}
			foreach (string t in tables)
			{
				Relation rel = relations[t];
				using (SqliteDataReader rd = Command("PRAGMA table_info(" + Translator.Quote(t) + ")", null).ExecuteReader())
					while (rd.Read())
					{
						rel.Columns.Add(new OutCol(rd.GetString(1), TType.FromDecl(rd.GetString(2))));
						if (rel.Identity == "" && rd.GetInt64(5) == 1) rel.Identity = rd.GetString(1);
					}
			}
			List<string> views = new List<string>();
			using (SqliteDataReader rd = Command("SELECT source FROM " + ViewTable + " ORDER BY rowid", null).ExecuteReader())
				while (rd.Read()) views.Add(rd.GetString(0));
			foreach (string source in views)
			{
				CreateViewStatement cv = (CreateViewStatement)Parser.ParseBatch(source)[0];
				SelectResult r = new Translator(this, null).TranslateSelect(cv.Query, null);
				relations[cv.Name] = new Relation { Name = cv.Name, Columns = r.ColumnsKnown ? r.Columns : null, IsView = true };
			}
		}

		// ------------------------------------------------------------ SQLite access

		SqliteCommand Command(string sql, List<object> binds)
		{
			SqliteCommand cmd = conn.CreateCommand();
			cmd.CommandText = sql;
			if (binds != null)
				for (int i = 0; i < binds.Count; i++)
					cmd.Parameters.AddWithValue("@p" + i, binds[i] ?? DBNull.Value);
			return cmd;
		}

		void Run(string sql)
		{
			using (SqliteCommand cmd = Command(sql, null))
				cmd.ExecuteNonQuery();
		}

		/// <summary>A client value as SQLite keeps it: integers as long, reals as double, datetimes as ISO text.</summary>
		static object ToDb(object v)
		{
			switch (v)
			{
				case null: return null;
				case DBNull _: return null;
				case string s: return s;
				case bool b: return b ? 1L : 0L;
				case byte _: case sbyte _: case short _: case ushort _: case int _: case uint _: case long _:
					return Convert.ToInt64(v, Inv);
				case float f: return (double)f;
				case double d: return d;
				// A decimal goes in as a double, so values with more than about 15 significant
				// digits lose digits here, where SQL Server stores decimals exactly.
				case decimal m: return (double)m;
				// Milliseconds are kept as given, where SQL Server's datetime rounds them to steps
				// of .000, .003 and .007 seconds. Dates before 1753, outside datetime's range in
				// SQL Server, are stored here as well.
				case DateTime t: return t.ToString("yyyy-MM-dd HH:mm:ss.fff", Inv);
				case byte[] bytes: return bytes;
			}
			return Convert.ToString(v, Inv);
		}

		// ------------------------------------------------------------ results

		ResultSet Materialize(SqliteDataReader rd, SelectResult r)
		{
			int n = rd.FieldCount;
			List<object[]> raw = new List<object[]>();
			while (rd.Read())
			{
				object[] row = new object[n];
				rd.GetValues(row);
				for (int i = 0; i < n; i++)
					if (row[i] is DBNull) row[i] = null;
				raw.Add(row);
			}
			bool known = r.ColumnsKnown && r.Columns.Count == n;
			ResultSet rs = new ResultSet();
			for (int i = 0; i < n; i++)
			{
				TType t = known ? r.Columns[i].Type : TType.Unknown;
				ColumnInfo ci = new ColumnInfo { Name = known ? r.Columns[i].Name : rd.GetName(i) };
				object[] values = raw.Select(row => row[i]).ToArray();
				// SQLite lets any column hold values of any type, so a column whose values don't
				// fit its declared T-SQL type is typed from the values themselves here, where a
				// SQL Server column always has its declared type.
				if (!ConvertColumn(values, t, ci)) ConvertColumn(values, TType.Unknown, ci);
				for (int k = 0; k < raw.Count; k++) raw[k][i] = values[k];
				rs.Columns.Add(ci);
			}
			rs.Rows = raw;
			return rs;
		}

		/// <summary>Turns a column's SQLite values into the CLR values of its T-SQL type; false when a value does not fit it.</summary>
		static bool ConvertColumn(object[] values, TType t, ColumnInfo ci)
		{
			object[] outv = new object[values.Length];
			Type clr;
			switch (t.Kind)
			{
				case TK.Null: clr = typeof(int); break;
				case TK.Bit: clr = typeof(bool); break;
				case TK.TinyInt: clr = typeof(byte); break;
				case TK.SmallInt: clr = typeof(short); break;
				case TK.Int: clr = typeof(int); break;
				case TK.BigInt: clr = typeof(long); break;
				case TK.Real: case TK.Float: clr = typeof(double); break;
				case TK.Decimal: clr = typeof(decimal); break;
				case TK.DateTime: clr = typeof(DateTime); break;
				case TK.String: clr = typeof(string); break;
				case TK.Binary: clr = typeof(byte[]); break;
				default:
				{
					bool text = values.Any(v => v is string), real = values.Any(v => v is double), blob = values.Any(v => v is byte[]);
					bool ints = values.Any(v => v is long);
					if (blob && !text && !real && !ints) clr = typeof(byte[]);
					else if (text || blob) clr = typeof(string);
					else if (real) clr = typeof(double);
					else if (ints) clr = values.All(v => !(v is long l) || l >= int.MinValue && l <= int.MaxValue) ? typeof(int) : typeof(long);
					else clr = typeof(string);
					break;
				}
			}
			for (int i = 0; i < values.Length; i++)
			{
				object v = values[i];
				if (v == null) continue;
				try
				{
					if (clr == typeof(string)) outv[i] = v is byte[] b ? Encoding.UTF8.GetString(b) : v is double d ? d.ToString("R", Inv) : Convert.ToString(v, Inv);
					else if (clr == typeof(byte[])) outv[i] = v as byte[] ?? Encoding.UTF8.GetBytes(Convert.ToString(v, Inv));
					else if (clr == typeof(DateTime)) outv[i] = ParseDateTime(Convert.ToString(v, Inv)) ?? throw new FormatException();
					else if (clr == typeof(decimal))
					{
						decimal m = v is string s ? decimal.Parse(s, NumberStyles.Float, Inv) : Convert.ToDecimal(v, Inv);
						outv[i] = WithScale(m, t.Scale);
					}
					else if (clr == typeof(double)) outv[i] = v is string s ? double.Parse(s, NumberStyles.Float, Inv) : Convert.ToDouble(v, Inv);
					else if (clr == typeof(bool)) outv[i] = v is string s ? s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase) : Convert.ToDouble(v, Inv) != 0;
					else
					{
						// integer types: a real must be whole, text must be an integer
						long l;
						if (v is long x) l = x;
						else if (v is double d && d == Math.Floor(d) && Math.Abs(d) < 9.2e18) l = (long)d;
						else if (v is string s && long.TryParse(s.Trim(), NumberStyles.Integer, Inv, out long y)) l = y;
						else return false;
						if (clr == typeof(int)) outv[i] = l >= int.MinValue && l <= int.MaxValue ? (int)l : throw new EngineException("Arithmetic overflow error converting expression to data type int.", 8115);
						else if (clr == typeof(short)) outv[i] = checked((short)l);
						else if (clr == typeof(byte)) outv[i] = checked((byte)l);
						else outv[i] = l;
					}
				}
				catch (EngineException) { throw; }
				catch (Exception) { return false; }
			}
			Array.Copy(outv, values, values.Length);
			ci.Type = clr;
			if (clr == typeof(decimal)) { ci.Precision = t.Precision; ci.Scale = t.Scale; }
			return true;
		}

		// ------------------------------------------------------------ conversions (SQLite-side values)

		static readonly string[] DateFormats =
		{
			"yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyy-M-d H:m:s.FFFFFFF", "yyyy-M-d H:m", "yyyy-M-d",
			"yyyy/M/d H:m:s.FFFFFFF", "yyyy/M/d H:m", "yyyy/M/d", "yyyyMMdd", "yyyyMMdd H:m:s.FFFFFFF",
			"M/d/yyyy H:m:s.FFFFFFF", "M/d/yyyy h:m:s tt", "M/d/yyyy H:m", "M/d/yyyy h:m tt", "M/d/yyyy",
			"M-d-yyyy H:m:s.FFFFFFF", "M-d-yyyy", "M.d.yyyy H:m:s.FFFFFFF", "M.d.yyyy",
			"MMM d yyyy h:mmtt", "MMM d yyyy H:m:s.FFFFFFF", "MMM d yyyy", "d MMM yyyy H:m:s.FFFFFFF", "d MMM yyyy",
			"yyyy年M月d日 H:m:s", "yyyy年M月d日 H:m", "yyyy年M月d日", "H:m:s.FFFFFFF", "H:m"
		};

		/// <summary>A datetime written as text in the forms SQL Server reads (ISO, yyyymmdd, m/d/y of us_english, culture forms of DateTime.ToString()).</summary>
		internal static DateTime? ParseDateTime(string s)
		{
			s = Regex.Replace(s.Trim(), @"\s+", " ");
			s = Regex.Replace(s, @"(\d)(AM|PM|上午|下午)$", "$1 $2", RegexOptions.IgnoreCase);
			if (s.EndsWith(" 上午")) s = s.Substring(0, s.Length - 3) + " AM";
			if (s.EndsWith(" 下午")) s = s.Substring(0, s.Length - 3) + " PM";
			DateTime t;
			if (DateTime.TryParseExact(s, DateFormats, Inv, DateTimeStyles.AllowWhiteSpaces, out t)) return t;
			if (DateTime.TryParse(s, Inv, DateTimeStyles.AllowWhiteSpaces, out t)) return t;
			return null;
		}

		static EngineException DateError() { return new EngineException("Conversion failed when converting date and/or time from character string.", 241); }

		/// <summary>Any datetime-like value as the stored ISO text; text that is no datetime is an error, as in SQL Server.</summary>
		internal static string ToDateTimeText(object v)
		{
			DateTime? t;
			if (v is long || v is double) t = new DateTime(1900, 1, 1).AddDays(Convert.ToDouble(v, Inv));
			else t = ParseDateTime(Convert.ToString(v, Inv));
			if (t == null) throw DateError();
			return t.Value.ToString("yyyy-MM-dd HH:mm:ss.fff", Inv);
		}

		/// <summary>A string compared with a number: it becomes a number (long, else double), or an error.</summary>
		internal static object ToNumber(object v)
		{
			if (v is long || v is double) return v;
			string s = Convert.ToString(v, Inv).Trim();
			if (long.TryParse(s, NumberStyles.AllowLeadingSign, Inv, out long l)) return l;
			if (double.TryParse(s, NumberStyles.Float, Inv, out double d)) return d;
			throw new EngineException("Conversion failed when converting the nvarchar value '" + v + "' to data type int.", 245);
		}

		static long ToInteger(object v)
		{
			if (v is long l) return l;
			if (v is double d) return (long)Math.Truncate(d);
			string s = Convert.ToString(v, Inv).Trim();
			if (long.TryParse(s, NumberStyles.AllowLeadingSign, Inv, out l)) return l;
			throw new EngineException("Conversion failed when converting the varchar value '" + v + "' to data type int.", 245);
		}

		static double ToDouble(object v, string type)
		{
			if (v is long l) return l;
			if (v is double d) return d;
			if (double.TryParse(Convert.ToString(v, Inv).Trim(), NumberStyles.Float, Inv, out d)) return d;
			throw new EngineException("Error converting data type varchar to " + type + ".", 8114);
		}

		/// <summary>The value rounded to the scale and carrying it (1 at scale 2 is 1.00), as SqlClient hands numerics over.</summary>
		static decimal WithScale(decimal m, int scale)
		{
			scale = Math.Min(scale, 28);
			m = Math.Round(m, scale, MidpointRounding.AwayFromZero);
			return decimal.Round(m + new decimal(0, 0, 0, false, (byte)scale), scale);
		}

		static decimal RoundDecimal(object v, int scale)
		{
			decimal m = v is long l ? l : (decimal)ToDouble(v, "numeric");
			if (scale >= 0) return Math.Round(m, Math.Min(scale, 28), MidpointRounding.AwayFromZero);
			decimal f = (decimal)Math.Pow(10, -scale);
			return Math.Round(m / f, MidpointRounding.AwayFromZero) * f;
		}

		/// <summary>float to varchar as SQL Server's style 0: six significant digits, exponent as e+006.</summary>
		static string FloatText(double d)
		{
			string s = d.ToString("G6", Inv);
			int e = s.IndexOf('E');
			if (e < 0) return s;
			int exp = int.Parse(s.Substring(e + 1), Inv);
			return s.Substring(0, e) + "e" + (exp < 0 ? "-" : "+") + Math.Abs(exp).ToString("000", Inv);
		}

		/// <summary>datetime to varchar in a CONVERT style (0 when none is given).</summary>
		static string DateText(DateTime t, int style)
		{
			switch (style)
			{
				case 1: return t.ToString("MM/dd/yy", Inv);
				case 101: return t.ToString("MM/dd/yyyy", Inv);
				case 102: return t.ToString("yyyy.MM.dd", Inv);
				case 103: return t.ToString("dd/MM/yyyy", Inv);
				case 104: return t.ToString("dd.MM.yyyy", Inv);
				case 105: return t.ToString("dd-MM-yyyy", Inv);
				case 8: case 108: return t.ToString("HH:mm:ss", Inv);
				case 110: return t.ToString("MM-dd-yyyy", Inv);
				case 111: return t.ToString("yyyy/MM/dd", Inv);
				case 112: return t.ToString("yyyyMMdd", Inv);
				case 13: case 113: return t.ToString("dd MMM yyyy HH:mm:ss:fff", Inv);
				case 14: case 114: return t.ToString("HH:mm:ss:fff", Inv);
				case 20: case 120: return t.ToString("yyyy-MM-dd HH:mm:ss", Inv);
				case 21: case 25: case 121: return t.ToString("yyyy-MM-dd HH:mm:ss.fff", Inv);
				case 23: return t.ToString("yyyy-MM-dd", Inv);
				case 126: return t.ToString("yyyy-MM-ddTHH:mm:ss.fff", Inv);
			}
			// Any other style gives style 0 here, including styles SQL Server supports, such as 3
			// (dd/mm/yy) and 106 (dd mon yyyy).
			int h = t.Hour % 12 == 0 ? 12 : t.Hour % 12;
			return t.ToString("MMM", Inv) + " " + t.Day.ToString(Inv).PadLeft(2) + " " + t.Year.ToString(Inv) + " "
				+ h.ToString(Inv).PadLeft(2) + ":" + t.Minute.ToString("00", Inv) + (t.Hour < 12 ? "AM" : "PM");
		}

		static string ToText(object v, TType from)
		{
			switch (from.Kind)
			{
				case TK.DateTime: return DateText(ParseDateTime(Convert.ToString(v, Inv)) ?? throw DateError(), 0);
				case TK.Decimal: return RoundDecimal(v, from.Scale).ToString("F" + from.Scale, Inv);
				case TK.Float: case TK.Real: return FloatText(ToDouble(v, "float"));
			}
			if (v is double d) return FloatText(d);
			if (v is byte[] b) return Encoding.UTF8.GetString(b);
			return Convert.ToString(v, Inv);
		}

		/// <summary>A value of type <paramref name="from"/> assigned to a variable of type <paramref name="to"/> (silent truncation of strings, as in SET/SELECT @v =).</summary>
		static object ConvertValue(object v, TType from, TType to)
		{
			if (v == null || v is DBNull) return null;
			switch (to.Kind)
			{
				case TK.String:
				{
					string s = ToText(v, from);
					return to.Length > 0 && s.Length > to.Length ? s.Substring(0, to.Length) : s;
				}
				case TK.Bit: return ToDouble(v, "bit") != 0 ? 1L : 0L;
				// A value beyond the range of tinyint, smallint or int is kept as a long here,
				// where SQL Server raises an arithmetic overflow error.
				case TK.TinyInt: case TK.SmallInt: case TK.Int: case TK.BigInt: return ToInteger(v);
				case TK.Real: case TK.Float: return ToDouble(v, "float");
				case TK.Decimal: return (double)RoundDecimal(v, to.Scale);
				case TK.DateTime: return ToDateTimeText(v);
			}
			return v;
		}

		// ------------------------------------------------------------ SQL functions the translation uses

		void RegisterFunctions()
		{
			Fn1("tsql_dt", v => ToDateTimeText(v));
			Fn2("tsql_dtstr", (v, style) => DateText(ParseDateTime(Convert.ToString(v, Inv)) ?? ParseDateTime(ToDateTimeText(v)).Value, (int)ToInteger(style)));
			Fn2("tsql_decstr", (v, s) => RoundDecimal(v, (int)ToInteger(s)).ToString("F" + Math.Max(0, ToInteger(s)), Inv));
			Fn1("tsql_fltstr", v => FloatText(ToDouble(v, "float")));
			Fn1("tsql_str", v => ToText(v, TType.Unknown));
			Fn2("tsql_round", (v, s) => (double)RoundDecimal(v, (int)ToInteger(s)));
			Fn1("tsql_int", v => ToInteger(v));
			Fn1("tsql_float", v => ToDouble(v, "float"));
			Fn1("tsql_num", v => ToNumber(v));
			Fn1("tsql_bit", v => v is string s ? (s.Trim().Equals("true", StringComparison.OrdinalIgnoreCase) ? 1L : s.Trim().Equals("false", StringComparison.OrdinalIgnoreCase) ? 0L : ToDouble(v, "bit") != 0 ? 1L : 0L) : ToDouble(v, "bit") != 0 ? 1L : 0L);
			// A negative length gives an empty string here, where SQL Server's RIGHT raises an
			// invalid length error.
			Fn2("tsql_right", (v, n) => { string s = Convert.ToString(v, Inv); int k = (int)Math.Max(0, ToInteger(n)); return k >= s.Length ? s : s.Substring(s.Length - k); });
			Fn2("tsql_add", (a, b) =>
			{
				if (a is string sa && b is string sb) return sa + sb;
				object x = ToNumber(a), y = ToNumber(b);
				if (x is long la && y is long lb) return la + lb;
				return Convert.ToDouble(x, Inv) + Convert.ToDouble(y, Inv);
			});
			conn.CreateFunction("tsql_now", () => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", Inv), false);
		}

		/// <summary>A one-argument SQL function: NULL gives NULL; an EngineException is kept to be rethrown as it is.</summary>
		void Fn1(string name, Func<object, object> f)
		{
			conn.CreateFunction<object, object>(name, v => Call(() => v == null || v is DBNull ? null : f(v)), true);
		}

		void Fn2(string name, Func<object, object, object> f)
		{
			conn.CreateFunction<object, object, object>(name, (a, b) => Call(() => a == null || a is DBNull || b == null || b is DBNull ? null : f(a, b)), true);
		}

		object Call(Func<object> f)
		{
			try { return f(); }
			catch (EngineException e) { pendingError = e; throw; }
		}
	}

	static class SqliteConnectionExtensions
	{
		/// <summary>True outside an explicit transaction.</summary>
		public static bool AutoCommit(this SqliteConnection c)
		{
			return SQLitePCL.raw.sqlite3_get_autocommit(c.Handle) != 0;
		}
	}
}

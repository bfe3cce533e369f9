// Stand-in for SQL Server: the T-SQL reader of the engine (tokens, syntax tree, parser).
// It reads the T-SQL that the project sends and the schema in sql/, no more: SELECT (joins,
// UNION, subqueries, CASE, CAST/CONVERT), DECLARE/SET/SELECT @v =, INSERT, UPDATE, DELETE,
// CREATE TABLE/VIEW/INDEX, DROP, transactions and SET options.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SqlServerStandIn
{
	/// <summary>
	/// Turns a T-SQL batch into a list of statement trees. Lexer splits the text into tokens that
	/// end with an End token. Parser walks those tokens by index, using recursive-descent methods
	/// that run from OR down to single values. A syntax error raises an EngineException numbered
	/// 102, or 105 for an unclosed quote, and parsing stops there, so ParseBatch returns either
	/// every statement or none.
	/// </summary>
	enum TokKind { Word, QuotedName, Variable, String, Number, Op, End }

	sealed class Token
	{
		public TokKind Kind;
		public string Text;     // word/name/variable (without brackets), string value, number text or operator
		public int Pos;

		public bool Is(string word) { return Kind == TokKind.Word && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase); }
		public bool IsOp(string op) { return Kind == TokKind.Op && Text == op; }
		public bool IsName { get { return Kind == TokKind.Word || Kind == TokKind.QuotedName; } }
		public override string ToString() { return Kind == TokKind.End ? "end of batch" : Text; }
	}

	static class Lexer
	{
		public static List<Token> Tokenize(string s)
		{
			List<Token> list = new List<Token>();
			int i = 0, n = s.Length;
			while (true)
			{
				while (i < n && char.IsWhiteSpace(s[i])) i++;
				if (i >= n) break;
				char c = s[i];
				int start = i;
				if (c == '-' && i + 1 < n && s[i + 1] == '-')
				{
					while (i < n && s[i] != '\n') i++;
					continue;
				}
				if (c == '/' && i + 1 < n && s[i + 1] == '*')
				{
					int depth = 0;
					while (i < n)
					{
						if (s[i] == '/' && i + 1 < n && s[i + 1] == '*') { depth++; i += 2; }
						else if (s[i] == '*' && i + 1 < n && s[i + 1] == '/') { depth--; i += 2; if (depth == 0) break; }
						else i++;
					}
					continue;
				}
				// The N prefix is dropped, so N'x' and 'x' give the same String token, while SQL
				// Server types the first as nvarchar and the second as varchar.
				if ((c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\'')
				{
					i++;
					c = '\'';
				}
				if (c == '\'')
				{
					StringBuilder sb = new StringBuilder();
					i++;
					while (true)
					{
						if (i >= n) throw new EngineException("Unclosed quotation mark after the character string '" + sb + "'.", 105);
						if (s[i] == '\'')
						{
							if (i + 1 < n && s[i + 1] == '\'') { sb.Append('\''); i += 2; continue; }
							i++;
							break;
						}
						sb.Append(s[i++]);
					}
					list.Add(new Token { Kind = TokKind.String, Text = sb.ToString(), Pos = start });
					continue;
				}
				if (c == '[' || c == '"')
				{
					char close = c == '[' ? ']' : '"';
					StringBuilder sb = new StringBuilder();
					i++;
					while (true)
					{
						if (i >= n) throw new EngineException("Unclosed quotation mark after the character string '" + sb + "'.", 105);
						if (s[i] == close)
						{
							if (i + 1 < n && s[i + 1] == close) { sb.Append(close); i += 2; continue; }
							i++;
							break;
						}
						sb.Append(s[i++]);
					}
					list.Add(new Token { Kind = TokKind.QuotedName, Text = sb.ToString(), Pos = start });
					continue;
				}
				if (c == '@')
				{
					i++;
					if (i < n && s[i] == '@') i++;
					while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '#' || s[i] == '$' || s[i] == '@')) i++;
					list.Add(new Token { Kind = TokKind.Variable, Text = s.Substring(start, i - start), Pos = start });
					continue;
				}
				if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(s[i + 1])))
				{
					while (i < n && char.IsDigit(s[i])) i++;
					if (i < n && s[i] == '.') { i++; while (i < n && char.IsDigit(s[i])) i++; }
					if (i < n && (s[i] == 'e' || s[i] == 'E') && i + 1 < n
						&& (char.IsDigit(s[i + 1]) || ((s[i + 1] == '+' || s[i + 1] == '-') && i + 2 < n && char.IsDigit(s[i + 2]))))
					{
						i += 2;
						while (i < n && char.IsDigit(s[i])) i++;
					}
					list.Add(new Token { Kind = TokKind.Number, Text = s.Substring(start, i - start), Pos = start });
					continue;
				}
				if (char.IsLetter(c) || c == '_' || c == '#')
				{
					while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '#' || s[i] == '$' || s[i] == '@')) i++;
					list.Add(new Token { Kind = TokKind.Word, Text = s.Substring(start, i - start), Pos = start });
					continue;
				}
				string op = c.ToString();
				if (i + 1 < n)
				{
					string two = s.Substring(i, 2);
					if (two == "<=" || two == ">=" || two == "<>" || two == "!=" || two == "!<" || two == "!>")
						op = two;
				}
				if ("(),.;+-*/%=<>&|^~!".IndexOf(op[0]) < 0)
					throw new EngineException("Incorrect syntax near '" + op + "'.", 102);
				i += op.Length;
				list.Add(new Token { Kind = TokKind.Op, Text = op, Pos = start });
			}
			list.Add(new Token { Kind = TokKind.End, Text = "", Pos = n });
			return list;
		}
	}

	// ---------------------------------------------------------------- syntax tree

	sealed class TypeSpec
	{
		public string Name;         // lower case
		public int Length = -2;     // -2: not given, -1: max
		public int Scale = -1;      // -1: not given
	}

	abstract class Expr { }
	sealed class LiteralExpr : Expr { public object Value; public string Text; }      // Value: long, decimal, double, string or null
	sealed class VarExpr : Expr { public string Name; }
	sealed class ColumnExpr : Expr { public List<string> Parts; }                  // last part is the column (or "*")
	sealed class FuncExpr : Expr { public string Name; public List<Expr> Args = new List<Expr>(); public bool Star; public bool Distinct; }
	sealed class CastExpr : Expr { public Expr Value; public TypeSpec Type; public Expr Style; }
	sealed class CaseExpr : Expr { public Expr Operand; public List<Expr[]> Whens = new List<Expr[]>(); public Expr Else; }
	sealed class UnaryExpr : Expr { public string Op; public Expr Operand; }
	sealed class BinaryExpr : Expr { public string Op; public Expr Left, Right; }
	sealed class BetweenExpr : Expr { public Expr Value, Low, High; public bool Not; }
	sealed class InExpr : Expr { public Expr Value; public List<Expr> List; public SelectStmt Query; public bool Not; }
	sealed class IsNullExpr : Expr { public Expr Value; public bool Not; }
	sealed class LikeExpr : Expr { public Expr Value, Pattern; public bool Not; }
	sealed class ExistsExpr : Expr { public SelectStmt Query; }
	sealed class SubqueryExpr : Expr { public SelectStmt Query; }
	sealed class ParenExpr : Expr { public Expr Inner; }

	sealed class SelectItem
	{
		public Expr Value;          // a ColumnExpr ending in "*" for * and t.*
		public string Alias;
		public string AssignTo;     // SELECT @v = expr
	}

	abstract class TableSource { public string Alias; }
	sealed class NamedTable : TableSource { public string Name; }
	sealed class DerivedTable : TableSource { public SelectStmt Query; }
	sealed class JoinSource : TableSource { public TableSource Left, Right; public string Kind; public Expr On; }   // Kind: INNER, LEFT, RIGHT, FULL, CROSS

	sealed class SelectCore
	{
		public bool Distinct;
		public Expr Top;
		public List<SelectItem> Items = new List<SelectItem>();
		public List<TableSource> From = new List<TableSource>();   // comma separated
		public Expr Where;
		public List<Expr> GroupBy = new List<Expr>();
		public Expr Having;
	}

	sealed class OrderItem { public Expr Value; public bool Desc; }
	sealed class Cte { public string Name; public List<string> Columns; public SelectStmt Query; }

	sealed class SelectStmt
	{
		public List<Cte> With;
		public List<SelectCore> Cores = new List<SelectCore>();
		public List<string> Ops = new List<string>();               // between cores: UNION, UNION ALL, EXCEPT, INTERSECT
		public List<OrderItem> OrderBy = new List<OrderItem>();
	}

	abstract class Statement { }
	sealed class SelectStatement : Statement { public SelectStmt Query; }
	sealed class DeclareStatement : Statement { public List<Tuple<string, TypeSpec, Expr>> Vars = new List<Tuple<string, TypeSpec, Expr>>(); }
	sealed class SetVarStatement : Statement { public string Name; public Expr Value; }
	sealed class NoopStatement : Statement { }
	sealed class InsertStatement : Statement { public List<Cte> With; public string Table; public List<string> Columns; public List<List<Expr>> Rows; public SelectStmt Query; }
	sealed class DeleteStatement : Statement { public string Table; public Expr Where; }
	sealed class UpdateStatement : Statement { public string Table; public List<Tuple<string, Expr>> Sets = new List<Tuple<string, Expr>>(); public Expr Where; }
	sealed class ColumnDef { public string Name; public TypeSpec Type; public bool Identity; public bool NotNull; public bool PrimaryKey; public Expr Default; }
	sealed class CreateTableStatement : Statement { public string Name; public List<ColumnDef> Columns = new List<ColumnDef>(); public List<string> PrimaryKey; }
	sealed class CreateViewStatement : Statement { public string Name; public SelectStmt Query; public string Source; }
	sealed class CreateIndexStatement : Statement { public string Name, Table; public bool Unique; public List<string> Columns = new List<string>(); }
	sealed class DropStatement : Statement { public string Kind, Name; public bool IfExists; }
	sealed class TransactionStatement : Statement { public string Kind; }   // BEGIN, COMMIT, ROLLBACK

	// ---------------------------------------------------------------- parser

	sealed class Parser
	{
		static readonly HashSet<string> Reserved = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
		{
			"select", "from", "where", "group", "order", "by", "having", "union", "all", "except", "intersect",
			"on", "join", "inner", "left", "right", "full", "outer", "cross", "as", "and", "or", "not", "in",
			"is", "null", "like", "between", "case", "when", "then", "else", "end", "exists", "insert", "into",
			"values", "delete", "update", "set", "declare", "create", "table", "view", "drop", "index", "primary",
			"key", "identity", "default", "asc", "desc", "with", "collate", "begin", "commit", "rollback", "tran",
			"transaction", "go", "exec", "execute", "if", "while", "return", "print", "distinct", "top", "option",
			"for", "constraint", "unique", "clustered", "nonclustered", "references", "foreign", "check", "truncate",
			"apply", "escape", "save"
		};

		readonly List<Token> toks;
		readonly string text;
		int p;

		Parser(string sql) { text = sql; toks = Lexer.Tokenize(sql); }

		public static List<Statement> ParseBatch(string sql)
		{
			Parser ps = new Parser(sql);
			List<Statement> list = new List<Statement>();
			while (true)
			{
				while (ps.Cur.IsOp(";")) ps.p++;
				if (ps.Cur.Kind == TokKind.End) break;
				list.Add(ps.ParseStatement());
			}
			return list;
		}

		Token Cur { get { return toks[p]; } }
		Token Peek(int k) { return toks[Math.Min(p + k, toks.Count - 1)]; }
		Token Next() { Token t = toks[p]; if (t.Kind != TokKind.End) p++; return t; }

		EngineException Error() { return Error(Cur); }
		static EngineException Error(Token t)
		{
			return new EngineException(t.Kind == TokKind.End ? "Incorrect syntax near the end of the batch." : "Incorrect syntax near '" + t.Text + "'.", 102);
		}

		bool Accept(string word) { if (Cur.Is(word)) { p++; return true; } return false; }
		bool AcceptOp(string op) { if (Cur.IsOp(op)) { p++; return true; } return false; }
		void Expect(string word) { if (!Accept(word)) throw Error(); }
		void ExpectOp(string op) { if (!AcceptOp(op)) throw Error(); }

		string Name()
		{
			Token t = Cur;
			if (t.Kind == TokKind.QuotedName || (t.Kind == TokKind.Word && !Reserved.Contains(t.Text))) { p++; return t.Text; }
			throw Error();
		}

		/// <summary>A possibly qualified object name; the database and schema parts ([PMR].dbo.) are dropped.</summary>
		string ObjectName()
		{
			string name = Name();
			while (Cur.IsOp("."))
			{
				p++;
				if (Cur.IsOp(".")) continue;    // db..table
				name = Name();
			}
			return name;
		}

		bool IsAliasToken(Token t)
		{
			return t.Kind == TokKind.QuotedName || (t.Kind == TokKind.Word && !Reserved.Contains(t.Text)) || t.Kind == TokKind.String;
		}

		Statement ParseStatement()
		{
			Token t = Cur;
			if (t.Is("select") || t.IsOp("(")) return new SelectStatement { Query = ParseSelect() };
			if (t.Is("with"))
			{
				List<Cte> with = ParseWith();
				if (Cur.Is("insert")) { InsertStatement ins = ParseInsert(); ins.With = with; return ins; }
				SelectStmt q = ParseSelect();
				q.With = with;
				return new SelectStatement { Query = q };
			}
			if (t.Is("declare")) return ParseDeclare();
			if (t.Is("set")) return ParseSet();
			if (t.Is("insert")) return ParseInsert();
			if (t.Is("delete")) return ParseDelete();
			if (t.Is("update")) return ParseUpdate();
			if (t.Is("truncate"))
			{
				p++;
				Expect("table");
				// TRUNCATE TABLE becomes a plain DeleteStatement with no WHERE, so nothing in the
				// tree marks it as a truncate; SQL Server's TRUNCATE also resets an identity
				// column's seed.
				return new DeleteStatement { Table = ObjectName() };
			}
			if (t.Is("create")) return ParseCreate();
			if (t.Is("drop"))
			{
				p++;
				DropStatement d = new DropStatement();
				if (Accept("table")) d.Kind = "TABLE";
				else if (Accept("view")) d.Kind = "VIEW";
				else if (Accept("index")) d.Kind = "INDEX";
				else throw Error();
				if (Cur.Is("if") && Peek(1).Is("exists")) { p += 2; d.IfExists = true; }
				d.Name = ObjectName();
				// The ON table of DROP INDEX is read and discarded, so the statement carries only
				// the index name, whereas SQL Server looks the index up within that table.
				if (d.Kind == "INDEX" && Accept("on")) ObjectName();
				return d;
			}
			if (t.Is("begin") && (Peek(1).Is("tran") || Peek(1).Is("transaction")))
			{
				p += 2;
				if (IsAliasToken(Cur) && !IsStatementStart(Cur)) p++;
				return new TransactionStatement { Kind = "BEGIN" };
			}
			if (t.Is("commit") || t.Is("rollback"))
			{
				p++;
				if (Accept("tran") || Accept("transaction") || Accept("work"))
					if (IsAliasToken(Cur) && !IsStatementStart(Cur)) p++;
				return new TransactionStatement { Kind = t.Text.ToUpperInvariant() };
			}
			throw Error();
		}

		static bool IsStatementStart(Token t)
		{
			return t.Is("select") || t.Is("with") || t.Is("declare") || t.Is("set") || t.Is("insert") || t.Is("delete")
				|| t.Is("update") || t.Is("create") || t.Is("drop") || t.Is("begin") || t.Is("commit") || t.Is("rollback")
				|| t.Is("truncate");
		}

		List<Cte> ParseWith()
		{
			Expect("with");
			List<Cte> list = new List<Cte>();
			do
			{
				Cte c = new Cte { Name = Name() };
				if (AcceptOp("("))
				{
					c.Columns = new List<string>();
					do c.Columns.Add(Name()); while (AcceptOp(","));
					ExpectOp(")");
				}
				Expect("as");
				ExpectOp("(");
				c.Query = ParseSelect();
				ExpectOp(")");
				list.Add(c);
			} while (AcceptOp(","));
			return list;
		}

		Statement ParseDeclare()
		{
			Expect("declare");
			DeclareStatement d = new DeclareStatement();
			do
			{
				if (Cur.Kind != TokKind.Variable) throw Error();
				string name = Next().Text;
				Accept("as");
				TypeSpec type = ParseType();
				Expr init = null;
				if (AcceptOp("=")) init = ParseExpr();
				d.Vars.Add(Tuple.Create(name, type, init));
			} while (AcceptOp(","));
			return d;
		}

		Statement ParseSet()
		{
			Expect("set");
			if (Cur.Kind == TokKind.Variable)
			{
				string name = Next().Text;
				ExpectOp("=");
				return new SetVarStatement { Name = name, Value = ParseExpr() };
			}
			// SET options (NOCOUNT, ANSI_NULLS, TRANSACTION ISOLATION LEVEL ..., DATEFORMAT ...): nothing to do on SQLite.
			if (Cur.Kind != TokKind.Word) throw Error();
			while (Cur.Kind == TokKind.Word && !IsStatementStart(Cur)) p++;
			// Options are skipped up to the next statement keyword or a single number or string
			// value, and NoopStatement applies none of them, unlike SQL Server, which sets them
			// for the session. A comma-separated list such as SET ANSI_NULLS, QUOTED_IDENTIFIER ON
			// raises a syntax error here, though SQL Server accepts it.
			if (Cur.IsOp(",")) throw Error();
			if (Cur.Kind == TokKind.Number || Cur.Kind == TokKind.String) p++;
			return new NoopStatement();
		}

		InsertStatement ParseInsert()
		{
			Expect("insert");
			Accept("into");
			InsertStatement s = new InsertStatement { Table = ObjectName() };
			if (Cur.IsOp("(") && !Peek(1).Is("select"))
			{
				p++;
				s.Columns = new List<string>();
				do s.Columns.Add(Name()); while (AcceptOp(","));
				ExpectOp(")");
			}
			if (Accept("values"))
			{
				s.Rows = new List<List<Expr>>();
				do
				{
					ExpectOp("(");
					List<Expr> row = new List<Expr>();
					do row.Add(ParseExpr()); while (AcceptOp(","));
					ExpectOp(")");
					s.Rows.Add(row);
				} while (AcceptOp(","));
			}
			else
				s.Query = ParseSelect();
			return s;
		}

		Statement ParseDelete()
		{
			Expect("delete");
			Accept("from");
			DeleteStatement s = new DeleteStatement { Table = ObjectName() };
			if (Accept("where")) s.Where = ParseExpr();
			return s;
		}

		Statement ParseUpdate()
		{
			Expect("update");
			UpdateStatement s = new UpdateStatement { Table = ObjectName() };
			Expect("set");
			do
			{
				string col = Name();
				while (AcceptOp(".")) col = Name();
				ExpectOp("=");
				s.Sets.Add(Tuple.Create(col, ParseExpr()));
			} while (AcceptOp(","));
			if (Accept("where")) s.Where = ParseExpr();
			return s;
		}

		Statement ParseCreate()
		{
			int start = Cur.Pos;
			Expect("create");
			if (Accept("table"))
			{
				CreateTableStatement s = new CreateTableStatement { Name = ObjectName() };
				ExpectOp("(");
				do
				{
					if (Accept("constraint")) Name();
					if (Accept("primary"))
					{
						Expect("key");
						if (!Accept("clustered")) Accept("nonclustered");
						s.PrimaryKey = NameList();
						continue;
					}
					if (Accept("unique"))
					{
						if (!Accept("clustered")) Accept("nonclustered");
						// A table-level UNIQUE constraint, like any CONSTRAINT name, is read and
						// dropped. Only the PRIMARY KEY column list reaches the tree, so the
						// uniqueness that SQL Server would enforce is not recorded.
						NameList();
						continue;
					}
					ColumnDef c = new ColumnDef { Name = Name() };
					c.Type = ParseType();
					while (true)
					{
						if (Accept("identity"))
						{
							c.Identity = true;
							// IDENTITY(seed, increment) is parsed, but only the Identity flag is
							// kept. SQL Server numbers new rows from that seed by that step, and
							// this tree carries neither value.
							if (AcceptOp("(")) { ParseExpr(); ExpectOp(","); ParseExpr(); ExpectOp(")"); }
						}
						else if (Accept("not")) { Expect("null"); c.NotNull = true; }
						else if (Accept("null")) { }
						else if (Accept("primary"))
						{
							Expect("key");
							if (!Accept("clustered")) Accept("nonclustered");
							c.PrimaryKey = true;
						}
						else if (Accept("unique")) { if (!Accept("clustered")) Accept("nonclustered"); }
						else if (Accept("default")) c.Default = ParsePrimary();
						else if (Accept("constraint")) Name();
						else if (Accept("collate")) Name();
						else break;
					}
					s.Columns.Add(c);
				} while (AcceptOp(","));
				ExpectOp(")");
				return s;
			}
			if (Accept("view"))
			{
				CreateViewStatement s = new CreateViewStatement { Name = ObjectName() };
				Expect("as");
				s.Query = ParseSelect();
				s.Source = text.Substring(start, Cur.Pos - start).Trim();
				return s;
			}
			CreateIndexStatement ix = new CreateIndexStatement();
			ix.Unique = Accept("unique");
			if (!Accept("clustered")) Accept("nonclustered");
			Expect("index");
			ix.Name = Name();
			Expect("on");
			ix.Table = ObjectName();
			ExpectOp("(");
			do
			{
				ix.Columns.Add(Name());
				// ASC and DESC on index columns are accepted and not stored in
				// CreateIndexStatement.
				if (!Accept("asc")) Accept("desc");
			} while (AcceptOp(","));
			ExpectOp(")");
			return ix;
		}

		List<string> NameList()
		{
			List<string> list = new List<string>();
			ExpectOp("(");
			do
			{
				list.Add(Name());
				if (!Accept("asc")) Accept("desc");
			} while (AcceptOp(","));
			ExpectOp(")");
			return list;
		}

		TypeSpec ParseType()
		{
			Token t = Cur;
			if (t.Kind != TokKind.Word && t.Kind != TokKind.QuotedName) throw Error();
			p++;
			TypeSpec ts = new TypeSpec { Name = t.Text.ToLowerInvariant() };
			if (ts.Name == "double" && Cur.Is("precision")) { p++; ts.Name = "float"; }
			if (AcceptOp("("))
			{
				if (Accept("max")) ts.Length = -1;
				else if (Cur.Kind == TokKind.Number) ts.Length = int.Parse(Next().Text, CultureInfo.InvariantCulture);
				else throw Error();
				if (AcceptOp(","))
				{
					if (Cur.Kind != TokKind.Number) throw Error();
					ts.Scale = int.Parse(Next().Text, CultureInfo.InvariantCulture);
				}
				ExpectOp(")");
			}
			return ts;
		}

		// ------------------------------------------------------------ SELECT

		public SelectStmt ParseSelect()
		{
			SelectStmt s = new SelectStmt();
			s.Cores.Add(ParseCoreOrParen());
			while (true)
			{
				string op;
				if (Cur.Is("union")) { p++; op = Accept("all") ? "UNION ALL" : "UNION"; }
				else if (Cur.Is("except")) { p++; op = "EXCEPT"; }
				else if (Cur.Is("intersect")) { p++; op = "INTERSECT"; }
				else break;
				s.Ops.Add(op);
				s.Cores.Add(ParseCoreOrParen());
			}
			if (Cur.Is("order") && Peek(1).Is("by"))
			{
				p += 2;
				do
				{
					OrderItem o = new OrderItem { Value = ParseExpr() };
					if (Accept("desc")) o.Desc = true; else Accept("asc");
					s.OrderBy.Add(o);
				} while (AcceptOp(","));
			}
			return s;
		}

		SelectCore ParseCoreOrParen()
		{
			if (Cur.IsOp("("))
			{
				// (select ...) as a UNION branch: only a plain core is supported inside
				int save = p;
				p++;
				if (Cur.Is("select"))
				{
					SelectStmt inner = ParseSelect();
					ExpectOp(")");
					// A parenthesized UNION branch must be a single SELECT without ORDER BY. A
					// nested UNION or an ORDER BY inside the parentheses is a syntax error here,
					// though SQL Server accepts parenthesized set operations.
					if (inner.Cores.Count == 1 && inner.OrderBy.Count == 0) return inner.Cores[0];
				}
				p = save;
				throw Error();
			}
			return ParseCore();
		}

		SelectCore ParseCore()
		{
			Expect("select");
			SelectCore c = new SelectCore();
			if (Accept("distinct")) c.Distinct = true; else Accept("all");
			if (Accept("top"))
			{
				if (AcceptOp("(")) { c.Top = ParseExpr(); ExpectOp(")"); }
				else c.Top = ParsePrimary();
			}
			do c.Items.Add(ParseSelectItem()); while (AcceptOp(","));
			if (Accept("from"))
			{
				do c.From.Add(ParseTableSource()); while (AcceptOp(","));
			}
			if (Accept("where")) c.Where = ParseExpr();
			if (Cur.Is("group") && Peek(1).Is("by"))
			{
				p += 2;
				do c.GroupBy.Add(ParseExpr()); while (AcceptOp(","));
			}
			if (Accept("having")) c.Having = ParseExpr();
			return c;
		}

		SelectItem ParseSelectItem()
		{
			SelectItem item = new SelectItem();
			if (Cur.Kind == TokKind.Variable && Peek(1).IsOp("=") && !Cur.Text.StartsWith("@@"))
			{
				item.AssignTo = Next().Text;
				p++;
				item.Value = ParseExpr();
				return item;
			}
			if (Cur.IsOp("*")) { p++; item.Value = new ColumnExpr { Parts = new List<string> { "*" } }; return item; }
			if ((Cur.IsName && !Reserved.Contains(Cur.Text) || Cur.Kind == TokKind.QuotedName) && Peek(1).IsOp("=") )
			{
				item.Alias = Next().Text;    // alias = expr
				p++;
				item.Value = ParseExpr();
				return item;
			}
			item.Value = ParseExpr();
			if (Accept("as")) item.Alias = AliasName();
			else if (IsAliasToken(Cur)) item.Alias = AliasName();
			return item;
		}

		string AliasName()
		{
			Token t = Cur;
			if (t.Kind == TokKind.String || t.Kind == TokKind.QuotedName || t.Kind == TokKind.Word) { p++; return t.Text; }
			throw Error();
		}

		TableSource ParseTableSource()
		{
			TableSource left = ParseTablePrimary();
			while (true)
			{
				string kind;
				if (Cur.Is("join")) { p++; kind = "INNER"; }
				else if (Cur.Is("inner") && Peek(1).Is("join")) { p += 2; kind = "INNER"; }
				else if ((Cur.Is("left") || Cur.Is("right") || Cur.Is("full")) && (Peek(1).Is("join") || Peek(1).Is("outer") && Peek(2).Is("join")))
				{
					kind = Next().Text.ToUpperInvariant();
					Accept("outer");
					Expect("join");
				}
				else if (Cur.Is("cross") && Peek(1).Is("join")) { p += 2; kind = "CROSS"; }
				else break;
				TableSource right = ParseTablePrimary();
				Expr on = null;
				if (kind != "CROSS") { Expect("on"); on = ParseExpr(); }
				left = new JoinSource { Left = left, Right = right, Kind = kind, On = on };
			}
			return left;
		}

		TableSource ParseTablePrimary()
		{
			TableSource src;
			if (Cur.IsOp("("))
			{
				p++;
				if (Cur.Is("select") || Cur.Is("with"))
				{
					List<Cte> with = Cur.Is("with") ? ParseWith() : null;
					SelectStmt q = ParseSelect();
					q.With = with;
					src = new DerivedTable { Query = q };
				}
				else
					src = ParseTableSource();
				ExpectOp(")");
			}
			else
				src = new NamedTable { Name = ObjectName() };
			if (Accept("as")) src.Alias = Name();
			else if (Cur.Kind == TokKind.QuotedName || (Cur.Kind == TokKind.Word && !Reserved.Contains(Cur.Text))) src.Alias = Name();
			if (Cur.Is("with") && Peek(1).IsOp("("))   // table hints: WITH (NOLOCK)
			{
				p += 2;
				while (!Cur.IsOp(")") && Cur.Kind != TokKind.End) p++;
				ExpectOp(")");
			}
			return src;
		}

		// ------------------------------------------------------------ expressions

		public Expr ParseExpr() { return ParseOr(); }

		Expr ParseOr()
		{
			Expr e = ParseAnd();
			while (Accept("or")) e = new BinaryExpr { Op = "OR", Left = e, Right = ParseAnd() };
			return e;
		}

		Expr ParseAnd()
		{
			Expr e = ParseNot();
			while (Accept("and")) e = new BinaryExpr { Op = "AND", Left = e, Right = ParseNot() };
			return e;
		}

		Expr ParseNot()
		{
			if (Accept("not")) return new UnaryExpr { Op = "NOT", Operand = ParseNot() };
			return ParseComparison();
		}

		Expr ParseComparison()
		{
			if (Cur.Is("exists"))
			{
				p++;
				ExpectOp("(");
				SelectStmt q = ParseSelect();
				ExpectOp(")");
				return new ExistsExpr { Query = q };
			}
			Expr e = ParseAdd();
			while (true)
			{
				Token t = Cur;
				if (t.Kind == TokKind.Op && (t.Text == "=" || t.Text == "<>" || t.Text == "!=" || t.Text == "<" || t.Text == ">"
					|| t.Text == "<=" || t.Text == ">=" || t.Text == "!<" || t.Text == "!>"))
				{
					p++;
					string op = t.Text == "!=" ? "<>" : t.Text == "!<" ? ">=" : t.Text == "!>" ? "<=" : t.Text;
					e = new BinaryExpr { Op = op, Left = e, Right = ParseAdd() };
					continue;
				}
				bool not = false;
				int save = p;
				if (Cur.Is("not")) { not = true; p++; }
				if (Accept("is"))
				{
					if (not) { p = save; break; }
					bool isNot = Accept("not");
					Expect("null");
					e = new IsNullExpr { Value = e, Not = isNot };
					continue;
				}
				if (Accept("between"))
				{
					Expr lo = ParseAdd();
					Expect("and");
					Expr hi = ParseAdd();
					e = new BetweenExpr { Value = e, Low = lo, High = hi, Not = not };
					continue;
				}
				if (Accept("like"))
				{
					e = new LikeExpr { Value = e, Pattern = ParseAdd(), Not = not };
					// The ESCAPE expression is parsed and discarded, so LikeExpr has no escape
					// character, whereas SQL Server applies it to the pattern.
					if (Accept("escape")) ParseAdd();
					continue;
				}
				if (Accept("in"))
				{
					ExpectOp("(");
					InExpr ie = new InExpr { Value = e, Not = not };
					if (Cur.Is("select")) ie.Query = ParseSelect();
					else
					{
						ie.List = new List<Expr>();
						do ie.List.Add(ParseExpr()); while (AcceptOp(","));
					}
					ExpectOp(")");
					e = ie;
					continue;
				}
				p = save;
				break;
			}
			return e;
		}

		Expr ParseAdd()
		{
			Expr e = ParseMul();
			while (Cur.Kind == TokKind.Op && (Cur.Text == "+" || Cur.Text == "-" || Cur.Text == "&" || Cur.Text == "|" || Cur.Text == "^"))
			{
				string op = Next().Text;
				e = new BinaryExpr { Op = op, Left = e, Right = ParseMul() };
			}
			return e;
		}

		Expr ParseMul()
		{
			Expr e = ParseUnary();
			while (Cur.Kind == TokKind.Op && (Cur.Text == "*" || Cur.Text == "/" || Cur.Text == "%"))
			{
				string op = Next().Text;
				e = new BinaryExpr { Op = op, Left = e, Right = ParseUnary() };
			}
			return e;
		}

		Expr ParseUnary()
		{
			if (Cur.IsOp("-") || Cur.IsOp("+") || Cur.IsOp("~"))
			{
				string op = Next().Text;
				Expr operand = ParseUnary();
				if (op == "-" && operand is LiteralExpr lit && lit.Value != null && !(lit.Value is string))
					return Negate(lit);
				return new UnaryExpr { Op = op, Operand = operand };
			}
			return ParsePrimary();
		}

		static Expr Negate(LiteralExpr lit)
		{
			object v = lit.Value;
			if (v is long l) v = -l;
			else if (v is decimal d) v = -d;
			else if (v is double f) v = -f;
			return new LiteralExpr { Value = v, Text = "-" + lit.Text };
		}

		Expr ParsePrimary()
		{
			Token t = Cur;
			switch (t.Kind)
			{
				case TokKind.Number:
				{
					p++;
					string s = t.Text;
					object v;
					if (s.IndexOfAny(new[] { 'e', 'E' }) >= 0) v = double.Parse(s, CultureInfo.InvariantCulture);
					else if (s.IndexOf('.') >= 0) v = decimal.Parse(s, CultureInfo.InvariantCulture);
					else if (long.TryParse(s, NumberStyles.None, CultureInfo.InvariantCulture, out long l)) v = l;
					else v = decimal.Parse(s, CultureInfo.InvariantCulture);
					return new LiteralExpr { Value = v, Text = s };
				}
				case TokKind.String:
					p++;
					return new LiteralExpr { Value = t.Text, Text = t.Text };
				case TokKind.Variable:
					p++;
					return new VarExpr { Name = t.Text };
				case TokKind.Op:
					if (t.Text == "(")
					{
						p++;
						if (Cur.Is("select") || Cur.Is("with"))
						{
							List<Cte> with = Cur.Is("with") ? ParseWith() : null;
							SelectStmt q = ParseSelect();
							q.With = with;
							ExpectOp(")");
							return new SubqueryExpr { Query = q };
						}
						Expr inner = ParseExpr();
						ExpectOp(")");
						return new ParenExpr { Inner = inner };
					}
					throw Error();
				case TokKind.Word:
				case TokKind.QuotedName:
					break;
				default:
					throw Error();
			}
			if (t.Kind == TokKind.Word)
			{
				if (t.Is("null")) { p++; return new LiteralExpr { Value = null, Text = "NULL" }; }
				if (t.Is("case")) return ParseCase();
				// TRY_CAST and TRY_CONVERT build the same CastExpr as CAST and CONVERT, with
				// nothing to tell them apart. SQL Server's TRY_ forms give NULL where the plain
				// forms raise a conversion error.
				if ((t.Is("cast") || t.Is("try_cast")) && Peek(1).IsOp("("))
				{
					p += 2;
					Expr v = ParseExpr();
					Expect("as");
					TypeSpec ts = ParseType();
					ExpectOp(")");
					return new CastExpr { Value = v, Type = ts };
				}
				if ((t.Is("convert") || t.Is("try_convert")) && Peek(1).IsOp("("))
				{
					p += 2;
					TypeSpec ts = ParseType();
					ExpectOp(",");
					Expr v = ParseExpr();
					Expr style = null;
					if (AcceptOp(",")) style = ParseExpr();
					ExpectOp(")");
					return new CastExpr { Value = v, Type = ts, Style = style };
				}
				if (t.Is("current_timestamp")) { p++; return new FuncExpr { Name = "getdate" }; }
				if (Reserved.Contains(t.Text) && !(Peek(1).IsOp("(") && (t.Is("left") || t.Is("right"))))
					throw Error();
			}
			// name, qualified name or function call
			List<string> parts = new List<string> { Next().Text };
			while (Cur.IsOp("."))
			{
				p++;
				if (Cur.IsOp("*")) { p++; parts.Add("*"); return new ColumnExpr { Parts = parts }; }
				if (!Cur.IsName) throw Error();
				parts.Add(Next().Text);
			}
			if (Cur.IsOp("(") && t.Kind == TokKind.Word)
			{
				p++;
				FuncExpr f = new FuncExpr { Name = parts[parts.Count - 1].ToLowerInvariant() };
				if (AcceptOp("*")) f.Star = true;
				else if (!Cur.IsOp(")"))
				{
					if (Accept("distinct")) f.Distinct = true; else Accept("all");
					do f.Args.Add(ParseExpr()); while (AcceptOp(","));
				}
				ExpectOp(")");
				return f;
			}
			return new ColumnExpr { Parts = parts };
		}

		Expr ParseCase()
		{
			Expect("case");
			CaseExpr c = new CaseExpr();
			if (!Cur.Is("when")) c.Operand = ParseExpr();
			while (Accept("when"))
			{
				Expr w = ParseExpr();
				Expect("then");
				c.Whens.Add(new[] { w, ParseExpr() });
			}
			if (c.Whens.Count == 0) throw Error();
			if (Accept("else")) c.Else = ParseExpr();
			Expect("end");
			return c;
		}
	}
}

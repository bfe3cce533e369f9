// Stand-in for bcp.exe, the SQL Server bulk copy program that BcpCommand (src/BcpCommand.cs) runs to load
// text files into tables. It does only the "in" direction with an XML format file, as BcpCommand calls it.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace Bcp
{
	/// <summary>
	/// bcp "[db].owner.[table]" in datafile -S server (-U user -P password | -T) -f formatfile [-F firstrow] [-k]
	/// Reads the data file field by field with the terminators of the format file's RECORD, converts each
	/// field to the type of its ROW/COLUMN and inserts the rows one by one with a parameterised INSERT.
	/// An empty field is NULL with -k; without -k its column is left out so the column default applies.
	/// On any error it prints the error and exits with 1; rows inserted before the error stay.
	/// </summary>
	class Program
	{
		/// <summary>One FIELD of the RECORD: its id and terminator.</summary>
		class Field
		{
			public string Id;
			public string Terminator;
		}

		/// <summary>One COLUMN of the ROW: the field it takes, the table column and its type.</summary>
		class Column
		{
			public string Source;
			public string Name;
			public string Type;
		}

		static int Main(string[] args)
		{
			try
			{
				return Run(args);
			}
			catch (Exception ex)
			{
				Console.WriteLine("Error = " + ex.Message);
				return 1;
			}
		}

		static int Run(string[] args)
		{
			if (args.Length < 3 || args[1].ToLowerInvariant() != "in")
			{
				Console.WriteLine("usage: bcp \"[db].owner.[table]\" in datafile -S server -U user -P password | -T -f formatfile [-F firstrow] [-k]");
				return 1;
			}
			string server = null, user = null, password = null, formatFile = null;
			bool trusted = false, keepNulls = false;
			int firstRow = 1;
			for (int i = 3; i < args.Length; i++)
			{
				switch (args[i])
				{
					case "-S": server = args[++i]; break;
					case "-U": user = args[++i]; break;
					case "-P": password = args[++i]; break;
					case "-T": trusted = true; break;
					case "-f": formatFile = args[++i]; break;
					case "-F": firstRow = int.Parse(args[++i]); break;
					case "-k": keepNulls = true; break;
					default: throw new Exception("unknown option " + args[i]);
				}
			}
			if (formatFile == null)
				throw new Exception("this bcp needs a format file (-f)");

			string[] parts = SplitName(args[0]);
			string database = parts[0], table = parts[2];

			List<Field> fields;
			List<Column> columns;
			ReadFormat(formatFile, out fields, out columns);
			List<string[]> records = ReadData(args[2], fields);

			SqlConnectionStringBuilder csb = new SqlConnectionStringBuilder();
			csb.DataSource = server;
			csb.InitialCatalog = database;
			if (trusted)
				csb.IntegratedSecurity = true;
			else
			{
				csb.UserID = user;
				csb.Password = password;
			}

			Console.WriteLine("Starting copy...");
			int copied = 0;
			using (SqlConnection conn = new SqlConnection(csb.ConnectionString))
			{
				conn.Open();
				for (int r = firstRow - 1; r < records.Count; r++)
				{
					using (SqlCommand cmd = conn.CreateCommand())
					{
						StringBuilder names = new StringBuilder();
						StringBuilder values = new StringBuilder();
						foreach (Column col in columns)
						{
							string text = records[r][fields.FindIndex(f => f.Id == col.Source)];
							if (text.Length == 0 && !keepNulls)
								continue;
							string p = "@p" + cmd.Parameters.Count;
							names.Append(names.Length == 0 ? "" : ",").Append("[").Append(col.Name).Append("]");
							values.Append(values.Length == 0 ? "" : ",").Append(p);
							object value;
							try
							{
								value = text.Length == 0 ? (object)DBNull.Value : ToValue(text, col.Type);
							}
							catch (Exception ex) when (ex is FormatException || ex is OverflowException)
							{
								throw new Exception(string.Format("Invalid character value for cast specification: row {0}, column {1} ({2}), value '{3}'",
									r + 1, col.Name, col.Type, text));
							}
							cmd.Parameters.AddWithValue(p, value);
						}
						cmd.CommandText = string.Format("insert into [{0}] ({1}) values ({2})", table, names, values);
						cmd.ExecuteNonQuery();
						copied++;
					}
				}
			}
			Console.WriteLine();
			Console.WriteLine(copied + " rows copied.");
			return 0;
		}

		/// <summary>"[db].owner.[table]" → db, owner, table, without the brackets.</summary>
		static string[] SplitName(string name)
		{
			string[] parts = name.Split('.');
			if (parts.Length != 3)
				throw new Exception("table name must be [database].owner.[table]: " + name);
			for (int i = 0; i < 3; i++)
				parts[i] = parts[i].Trim().TrimStart('[').TrimEnd(']');
			return parts;
		}

		static void ReadFormat(string path, out List<Field> fields, out List<Column> columns)
		{
			XmlDocument doc = new XmlDocument();
			using (Stream s = File.OpenRead(path))
				doc.Load(s);
			XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
			ns.AddNamespace("f", "http://schemas.microsoft.com/sqlserver/2004/bulkload/format");
			const string xsi = "http://www.w3.org/2001/XMLSchema-instance";

			fields = new List<Field>();
			foreach (XmlElement e in doc.SelectNodes("/f:BCPFORMAT/f:RECORD/f:FIELD", ns))
			{
				string type = e.GetAttribute("type", xsi);
				if (type != "CharTerm")
					throw new Exception("field type " + type + " is not supported, only CharTerm");
				Field field = new Field();
				field.Id = e.GetAttribute("ID");
				field.Terminator = Unescape(e.GetAttribute("TERMINATOR"));
				if (field.Terminator.Length == 0)
					throw new Exception("field " + field.Id + " has no TERMINATOR");
				fields.Add(field);
			}
			columns = new List<Column>();
			foreach (XmlElement e in doc.SelectNodes("/f:BCPFORMAT/f:ROW/f:COLUMN", ns))
			{
				Column col = new Column();
				col.Source = e.GetAttribute("SOURCE");
				col.Name = e.GetAttribute("NAME");
				col.Type = e.GetAttribute("type", xsi);
				if (fields.FindIndex(f => f.Id == col.Source) < 0)
					throw new Exception("column " + col.Name + " names no field " + col.Source);
				columns.Add(col);
			}
			if (fields.Count == 0 || columns.Count == 0)
				throw new Exception("format file " + path + " has no FIELD or no COLUMN");
		}

		/// <summary>The escapes bcp allows in a terminator: \t \n \r \0 \\.</summary>
		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					i++;
					switch (s[i])
					{
						case 't': sb.Append('\t'); break;
						case 'n': sb.Append('\n'); break;
						case 'r': sb.Append('\r'); break;
						case '0': sb.Append('\0'); break;
						default: sb.Append(s[i]); break;
					}
				}
				else
					sb.Append(s[i]);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Splits the file into records: each field runs to its own terminator, so the last field's
		/// terminator ends the row. Character data is read in the system's default code page.
		/// </summary>
		static List<string[]> ReadData(string path, List<Field> fields)
		{
			string text = File.ReadAllText(path, Encoding.Default);
			List<string[]> records = new List<string[]>();
			int pos = 0;
			while (pos < text.Length)
			{
				string[] record = new string[fields.Count];
				for (int i = 0; i < fields.Count; i++)
				{
					int end = text.IndexOf(fields[i].Terminator, pos, StringComparison.Ordinal);
					if (end < 0)
						throw new Exception(string.Format("Unexpected EOF encountered in BCP data-file (row {0}, field {1})", records.Count + 1, fields[i].Id));
					record[i] = text.Substring(pos, end - pos);
					pos = end + fields[i].Terminator.Length;
				}
				records.Add(record);
			}
			return records;
		}

		/// <summary>Converts a field to the CLR value of the COLUMN's xsi:type; other types go as text.</summary>
		static object ToValue(string text, string type)
		{
			switch (type)
			{
				case "SQLTINYINT":
				case "SQLSMALLINT":
				case "SQLINT":
					return int.Parse(text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
				case "SQLBIGINT":
					return long.Parse(text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
				case "SQLFLT4":
				case "SQLFLT8":
					return double.Parse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
				case "SQLDECIMAL":
				case "SQLNUMERIC":
					return decimal.Parse(text.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture);
				case "SQLDATETIME":
				case "SQLDATETIM4":
					return DateTime.Parse(text.Trim(), CultureInfo.InvariantCulture);
				default:
					return text;
			}
		}
	}
}

// Stand-in for SQL Server (TDS listener over SQLite).
// Builds one TDS response message (tokens, little-endian) and sends it cut into packets.
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
	sealed class TdsWriter
	{
		readonly MemoryStream buf = new MemoryStream();

		public int Length { get { return (int)buf.Length; } }

		public void Byte(int b) { buf.WriteByte((byte)b); }
		public void UShort(int v) { Byte(v); Byte(v >> 8); }
		public void Int(int v) { UShort(v); UShort(v >> 16); }
		public void Long(long v) { Int((int)v); Int((int)(v >> 32)); }
		public void Bytes(byte[] b) { buf.Write(b, 0, b.Length); }
		public void Unicode(string s) { Bytes(Encoding.Unicode.GetBytes(s)); }

		/// <summary>B_VARCHAR: character count in one byte, then UTF-16.</summary>
		public void BVarChar(string s) { Byte(s.Length); Unicode(s); }

		/// <summary>US_VARCHAR: character count in two bytes, then UTF-16.</summary>
		public void USVarChar(string s) { UShort(s.Length); Unicode(s); }

		/// <summary>Token with a two-byte length before its body.</summary>
		public void Token(int token, Action<TdsWriter> body)
		{
			TdsWriter w = new TdsWriter();
			body(w);
			Byte(token);
			UShort(w.Length);
			w.buf.WriteTo(buf);
		}

		/// <summary>ENVCHANGE with B_VARCHAR values (database, packet size).</summary>
		public void EnvChange(int type, string newValue, string oldValue)
		{
			Token(0xE3, w => { w.Byte(type); w.BVarChar(newValue); w.BVarChar(oldValue); });
		}

		/// <summary>DONE (0xFD), DONEPROC (0xFE) or DONEINPROC (0xFF).</summary>
		public void Done(int token, int status, int curCmd, long count)
		{
			Byte(token);
			UShort(status);
			UShort(curCmd);
			Long(count);
		}

		public void Error(int number, string message)
		{
			Token(0xAA, w =>
			{
				w.Int(number);
				w.Byte(1);      // state
				w.Byte(16);     // class: user error
				w.USVarChar(message);
				w.BVarChar(TdsSession.ServerName);
				w.BVarChar("");
				w.Int(1);       // line
			});
		}

		/// <summary>Collation sent with every character type: Latin1_General CI_AS, sort id 52 (code page 1252).</summary>
		public void Collation() { Bytes(new byte[] { 0x09, 0x04, 0xD0, 0x00, 0x34 }); }

		/// <summary>COLMETADATA and one ROW token per row.</summary>
		public void ResultSet(ResultSet rs)
		{
			int n = rs.Columns.Count;
			Col[] cols = new Col[n];
			for (int i = 0; i < n; i++)
				cols[i] = new Col(rs, i);
			Byte(0x81);
			UShort(n);
			foreach (Col c in cols)
			{
				Int(0);         // user type
				UShort(0x0009); // nullable, updatability unknown
				c.TypeInfo(this);
				BVarChar(c.Info.Name ?? "");
			}
			foreach (object[] row in rs.Rows)
			{
				Byte(0xD1);
				for (int i = 0; i < n; i++)
					cols[i].Value(this, row[i]);
			}
		}

		/// <summary>One result column: its TDS type, chosen from the engine's CLR type, and its value encoding.</summary>
		sealed class Col
		{
			public readonly ColumnInfo Info;
			readonly Type type;
			readonly bool max;      // nvarchar(max) / varbinary(max), sent as PLP
			readonly byte precision, scale;

			public Col(ResultSet rs, int i)
			{
				Info = rs.Columns[i];
				type = Info.Type ?? typeof(string);
				if (type == typeof(decimal))
				{
					precision = (byte)Info.Precision;
					scale = (byte)Info.Scale;
					if (precision == 0)
					{
						precision = 38;
						foreach (object[] row in rs.Rows)
							if (row[i] != null && row[i] != DBNull.Value)
								scale = Math.Max(scale, Convert.ToDecimal(row[i], CultureInfo.InvariantCulture).Scale);
					}
				}
				foreach (object[] row in rs.Rows)
				{
					object v = row[i];
					if (v is string s && s.Length > 4000 || v is byte[] b && b.Length > 8000)
						max = true;
				}
			}

			int IntSize
			{
				get
				{
					if (type == typeof(int)) return 4;
					if (type == typeof(long)) return 8;
					if (type == typeof(short)) return 2;
					if (type == typeof(byte)) return 1;
					return 0;
				}
			}

			public void TypeInfo(TdsWriter w)
			{
				if (IntSize != 0) { w.Byte(0x26); w.Byte(IntSize); }                  // INTN
				else if (type == typeof(bool)) { w.Byte(0x68); w.Byte(1); }           // BITN
				else if (type == typeof(double) || type == typeof(float)) { w.Byte(0x6D); w.Byte(8); }    // FLTN
				else if (type == typeof(decimal)) { w.Byte(0x6C); w.Byte(17); w.Byte(precision); w.Byte(scale); }   // NUMERICN
				else if (type == typeof(DateTime)) { w.Byte(0x6F); w.Byte(8); }       // DATETIMN
				else if (type == typeof(byte[])) { w.Byte(0xA5); w.UShort(max ? 0xFFFF : 8000); }  // BIGVARBIN
				else { w.Byte(0xE7); w.UShort(max ? 0xFFFF : 8000); w.Collation(); } // NVARCHAR
			}

			public void Value(TdsWriter w, object v)
			{
				CultureInfo inv = CultureInfo.InvariantCulture;
				bool isNull = v == null || v == DBNull.Value;
				if (IntSize != 0 || type == typeof(bool) || type == typeof(double) || type == typeof(float)
					|| type == typeof(decimal) || type == typeof(DateTime))
				{
					if (isNull) { w.Byte(0); return; }
					if (IntSize == 1) { w.Byte(1); w.Byte(Convert.ToByte(v, inv)); }
					else if (IntSize == 2) { w.Byte(2); w.UShort(Convert.ToInt16(v, inv)); }
					else if (IntSize == 4) { w.Byte(4); w.Int(Convert.ToInt32(v, inv)); }
					else if (IntSize == 8) { w.Byte(8); w.Long(Convert.ToInt64(v, inv)); }
					else if (type == typeof(bool)) { w.Byte(1); w.Byte(Convert.ToBoolean(v, inv) ? 1 : 0); }
					else if (type == typeof(decimal)) w.WriteDecimal(Convert.ToDecimal(v, inv), precision, scale);
					else if (type == typeof(DateTime)) w.WriteDateTime(Convert.ToDateTime(v, inv));
					else { w.Byte(8); w.Long(BitConverter.DoubleToInt64Bits(Convert.ToDouble(v, inv))); }
					return;
				}
				byte[] data = isNull ? null : v as byte[] ?? Encoding.Unicode.GetBytes(Convert.ToString(v, inv));
				if (max)
				{
					if (data == null) { w.Long(-1); return; }
					w.Long(data.Length);
					if (data.Length > 0) { w.Int(data.Length); w.Bytes(data); }
					w.Int(0);
				}
				else if (data == null) w.UShort(0xFFFF);
				else { w.UShort(data.Length); w.Bytes(data); }
			}
		}

		/// <summary>NUMERICN value: length, sign, 16-byte magnitude scaled to the column's scale.</summary>
		void WriteDecimal(decimal d, byte precision, byte scale)
		{
			System.Data.SqlTypes.SqlDecimal s = System.Data.SqlTypes.SqlDecimal.ConvertToPrecScale(d, precision, scale);
			Byte(17);
			Byte(s.IsPositive ? 1 : 0);
			foreach (int part in s.Data)
				Int(part);
		}

		/// <summary>DATETIMN value: days since 1900-01-01 and 1/300 seconds since midnight.</summary>
		void WriteDateTime(DateTime t)
		{
			System.Data.SqlTypes.SqlDateTime s = new System.Data.SqlTypes.SqlDateTime(t);
			Byte(8);
			Int(s.DayTicks);
			Int(s.TimeTicks);
		}

		/// <summary>Sends the message as packets of at most packetSize bytes, the last one marked end-of-message.</summary>
		public void Send(Stream net, int packetType, int packetSize)
		{
			byte[] data = buf.ToArray();
			int pos = 0, id = 1;
			do
			{
				int len = Math.Min(packetSize - 8, data.Length - pos);
				bool last = pos + len == data.Length;
				byte[] head = { (byte)packetType, (byte)(last ? 1 : 0), (byte)((len + 8) >> 8), (byte)(len + 8), 0, 51, (byte)id++, 0 };
				net.Write(head, 0, 8);
				net.Write(data, pos, len);
				pos += len;
			} while (pos < data.Length);
			net.Flush();
			buf.SetLength(0);
		}
	}
}

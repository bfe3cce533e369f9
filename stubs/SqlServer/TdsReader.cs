// Stand-in for SQL Server (TDS listener over SQLite).
// Reads a client message body: LOGIN7 fields, the SQL batch text and RPC parameters (TYPE_INFO and value).
using System;
using System.Text;

namespace SqlServerStandIn
{
	sealed class TdsReader
	{
		readonly byte[] data;
		public int Pos;

		public TdsReader(byte[] data) { this.data = data; }

		public bool AtEnd { get { return Pos >= data.Length; } }

		public int Byte() { return data[Pos++]; }
		public int UShort() { int v = data[Pos] | data[Pos + 1] << 8; Pos += 2; return v; }
		public int Int() { int v = BitConverter.ToInt32(data, Pos); Pos += 4; return v; }
		public long Long() { long v = BitConverter.ToInt64(data, Pos); Pos += 8; return v; }
		public byte[] Bytes(int n) { byte[] b = new byte[n]; Array.Copy(data, Pos, b, 0, n); Pos += n; return b; }
		public string Unicode(int chars) { string s = Encoding.Unicode.GetString(data, Pos, chars * 2); Pos += chars * 2; return s; }
		public string BVarChar() { return Unicode(Byte()); }

		/// <summary>Skips ALL_HEADERS (transaction descriptor etc.) at the start of a batch or RPC.</summary>
		public void SkipAllHeaders() { Pos += BitConverter.ToInt32(data, Pos); }

		/// <summary>LOGIN7 field given by the offset/length pair at the given place of the fixed part.</summary>
		public string LoginField(int at)
		{
			int offset = data[at] | data[at + 1] << 8, chars = data[at + 2] | data[at + 3] << 8;
			return Encoding.Unicode.GetString(data, offset, chars * 2);
		}

		/// <summary>Reads one RPC parameter's TYPE_INFO and value; returns the value as a CLR object or DBNull.</summary>
		public object ParamValue()
		{
			int type = Byte();
			switch (type)
			{
				// fixed length
				case 0x1F: return DBNull.Value;
				case 0x30: return (byte)Byte();
				case 0x32: return Byte() != 0;
				case 0x34: return (short)UShort();
				case 0x38: return Int();
				case 0x7F: return Long();
				case 0x3B: return (double)BitConverter.Int32BitsToSingle(Int());
				case 0x3E: return BitConverter.Int64BitsToDouble(Long());
				case 0x3D: return ReadDateTime(8);
				case 0x3A: return ReadDateTime(4);
				case 0x3C: return ReadMoney(8);
				case 0x7A: return ReadMoney(4);
				// one-byte length
				case 0x26: case 0x68: case 0x6D: case 0x6F: case 0x6E: case 0x24:
				{
					Byte();
					int len = Byte();
					if (len == 0) return DBNull.Value;
					if (type == 0x26) return len == 1 ? (byte)Byte() : len == 2 ? (short)UShort() : len == 4 ? Int() : (object)Long();
					if (type == 0x68) return Byte() != 0;
					if (type == 0x6D) return len == 4 ? BitConverter.Int32BitsToSingle(Int()) : BitConverter.Int64BitsToDouble(Long());
					if (type == 0x6F) return ReadDateTime(len);
					if (type == 0x6E) return ReadMoney(len);
					return new Guid(Bytes(16));
				}
				case 0x6A: case 0x6C:   // DECIMALN, NUMERICN
				{
					Byte();
					Byte();
					int scale = Byte(), len = Byte();
					if (len == 0) return DBNull.Value;
					bool positive = Byte() == 1;
					int[] parts = new int[4];
					for (int i = 0; i < (len - 1) / 4; i++)
						parts[i] = Int();
					if (parts[3] != 0) throw new EngineException("numeric parameter out of range", 8115);
					return new decimal(parts[0], parts[1], parts[2], !positive, (byte)scale);
				}
				case 0x2A:              // DATETIME2N
				{
					int scale = Byte(), len = Byte();
					if (len == 0) return DBNull.Value;
					long units = 0;
					for (int i = 0; i < len - 3; i++)
						units |= (long)Byte() << (8 * i);
					int days = Byte() | Byte() << 8 | Byte() << 16;
					long ticks = units;
					for (int i = scale; i < 7; i++) ticks *= 10;
					return new DateTime(1, 1, 1).AddDays(days).AddTicks(ticks);
				}
				// two-byte length, or PLP for (max)
				case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD:
				{
					int maxLen = UShort();
					bool unicode = type == 0xE7 || type == 0xEF, binary = type == 0xA5 || type == 0xAD;
					if (!binary) Pos += 5;  // collation
					byte[] b;
					if (maxLen == 0xFFFF) b = Plp();
					else { int len = UShort(); b = len == 0xFFFF ? null : Bytes(len); }
					if (b == null) return DBNull.Value;
					if (binary) return b;
					return unicode ? Encoding.Unicode.GetString(b) : Encoding.Latin1.GetString(b);
				}
				// four-byte length: TEXT, NTEXT, IMAGE
				case 0x23: case 0x63: case 0x22:
				{
					Int();
					if (type != 0x22) Pos += 5;
					int len = Int();
					if (len == -1) return DBNull.Value;
					byte[] b = Bytes(len);
					if (type == 0x22) return b;
					return type == 0x63 ? Encoding.Unicode.GetString(b) : Encoding.Latin1.GetString(b);
				}
			}
			throw new EngineException("parameter type 0x" + type.ToString("X2") + " is not supported", 8016);
		}

		/// <summary>PLP value: total length (all ones for NULL), then chunks ended by a zero-length one.</summary>
		byte[] Plp()
		{
			if (Long() == -1) return null;
			System.IO.MemoryStream ms = new System.IO.MemoryStream();
			for (int len = Int(); len != 0; len = Int())
				ms.Write(Bytes(len), 0, len);
			return ms.ToArray();
		}

		/// <summary>DATETIME (days since 1900-01-01, 1/300 s) or SMALLDATETIME (days, minutes).</summary>
		DateTime ReadDateTime(int len)
		{
			if (len == 4) { int days = UShort(); return new DateTime(1900, 1, 1).AddDays(days).AddMinutes(UShort()); }
			int d = Int();
			return new System.Data.SqlTypes.SqlDateTime(d, Int()).Value;
		}

		decimal ReadMoney(int len)
		{
			long v = len == 4 ? Int() : ((long)Int() << 32) | (uint)Int();
			return v / 10000m;
		}
	}
}

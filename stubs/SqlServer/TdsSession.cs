// Stand-in for SQL Server (TDS listener over SQLite).
// One client connection: PRELOGIN (no encryption), LOGIN7, SQL batches, RPC sp_executesql and attention.
// Every batch runs on the shared Engine under one lock; its results go back as TDS tokens.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;

namespace SqlServerStandIn
{
	sealed class TdsSession
	{
		public const string ServerName = "PMR";
		const int Reply = 4;    // packet type of every server message (tabular result)

		readonly TcpClient client;
		readonly Stream net;
		readonly Engine engine;
		int packetSize = 4096;

		public TdsSession(TcpClient client, Engine engine)
		{
			this.client = client;
			net = client.GetStream();
			this.engine = engine;
		}

		public void Run()
		{
			try
			{
				using (client)
				{
					int type;
					byte[] msg;
					while ((msg = Read(out type)) != null)
					{
						switch (type)
						{
							case 18: PreLogin(); break;
							case 16: Login(msg); break;
							case 1: Batch(msg); break;
							case 3: Rpc(msg); break;
							case 6: Attention(); break;
							case 0: break;  // message the client cancelled (ignore bit)
							default: Console.Error.WriteLine("unsupported TDS message type " + type); return;
						}
					}
				}
			}
			catch (Exception e)
			{
				if (!(e is IOException))
					Console.Error.WriteLine(e);
			}
		}

		/// <summary>Reads one whole message (packets up to the end-of-message bit); null when the client has gone.</summary>
		byte[] Read(out int type)
		{
			MemoryStream ms = new MemoryStream();
			byte[] head = new byte[8];
			type = 0;
			while (true)
			{
				if (!Fill(head))
					return null;
				type = head[0];
				byte[] body = new byte[((head[2] << 8) | head[3]) - 8];
				if (!Fill(body))
					return null;
				ms.Write(body, 0, body.Length);
				if ((head[1] & 2) != 0)
					type = 0;
				if ((head[1] & 1) != 0)
					return ms.ToArray();
			}
		}

		bool Fill(byte[] b)
		{
			for (int n = 0, k; n < b.Length; n += k)
				if ((k = net.Read(b, n, b.Length - n)) <= 0)
					return false;
			return true;
		}

		/// <summary>PRELOGIN reply: version 11.0, encryption not supported, default instance, no MARS.</summary>
		void PreLogin()
		{
			byte[] options = { 0, 1, 2, 4 };
			byte[][] values = { new byte[] { 11, 0, 0x08, 0x34, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[] { 0 } };
			TdsWriter w = new TdsWriter();
			int offset = options.Length * 5 + 1;
			for (int i = 0; i < options.Length; i++)
			{
				w.Byte(options[i]);
				w.Byte(offset >> 8); w.Byte(offset);
				w.Byte(values[i].Length >> 8); w.Byte(values[i].Length);
				offset += values[i].Length;
			}
			w.Byte(0xFF);
			foreach (byte[] v in values)
				w.Bytes(v);
			w.Send(net, Reply, packetSize);
		}

		/// <summary>LOGIN7: any user, password and database are taken; the client's TDS version and packet size are granted.</summary>
		void Login(byte[] msg)
		{
			TdsReader r = new TdsReader(msg);
			uint version = BitConverter.ToUInt32(msg, 4);
			int requested = BitConverter.ToInt32(msg, 8);
			string database = r.LoginField(68);
			TdsWriter w = new TdsWriter();
			w.EnvChange(1, database.Length > 0 ? database : "master", "master");
			w.Token(0xE3, t => { t.Byte(7); t.Byte(5); t.Collation(); t.Byte(0); });
			w.Token(0xAD, t =>
			{
				t.Byte(1);      // T-SQL interface
				t.Byte((int)(version >> 24)); t.Byte((int)(version >> 16)); t.Byte((int)(version >> 8)); t.Byte((int)version);
				t.BVarChar("Microsoft SQL Server");
				t.Byte(11); t.Byte(0); t.Byte(0x08); t.Byte(0x34);
			});
			int size = requested >= 512 && requested <= 32767 ? requested : 4096;
			w.EnvChange(4, size.ToString(), packetSize.ToString());
			w.Done(0xFD, 0, 0, 0);
			w.Send(net, Reply, packetSize);
			packetSize = size;
		}

		void Batch(byte[] msg)
		{
			TdsReader r = new TdsReader(msg);
			r.SkipAllHeaders();
			string sql = r.Unicode((msg.Length - r.Pos) / 2);
			Execute(sql, new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase), false);
		}

		/// <summary>RPC: only sp_executesql (by name or ProcID 10): @stmt, @params, then the values by name.</summary>
		void Rpc(byte[] msg)
		{
			string sql = null;
			Dictionary<string, object> parameters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
			try
			{
				TdsReader r = new TdsReader(msg);
				r.SkipAllHeaders();
				int nameLength = r.UShort();
				string proc = nameLength == 0xFFFF ? (r.UShort() == 10 ? "sp_executesql" : "") : r.Unicode(nameLength);
				r.UShort();     // option flags
				if (!proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
					throw new EngineException("Could not find stored procedure '" + proc + "'.", 2812);
				List<string> names = new List<string>();
				List<object> values = new List<object>();
				while (!r.AtEnd)
				{
					names.Add(r.BVarChar());
					r.Byte();   // status flags
					values.Add(r.ParamValue());
				}
				sql = values.Count > 0 ? values[0] as string : null;
				if (sql == null)
					throw new EngineException("Procedure or function 'sp_executesql' expects parameter '@statement', which was not supplied.", 201);
				List<string> declared = DeclaredNames(values.Count > 1 ? values[1] as string : null);
				for (int i = 2; i < values.Count; i++)
					parameters[names[i].Length > 0 ? names[i] : declared[i - 2]] = values[i];
			}
			catch (Exception e)
			{
				SendError(e, true);
				return;
			}
			Execute(sql, parameters, true);
		}

		/// <summary>Parameter names of a declaration such as "@a int, @b numeric(10,2)".</summary>
		static List<string> DeclaredNames(string declaration)
		{
			List<string> names = new List<string>();
			int depth = 0, start = 0;
			declaration = (declaration ?? "") + ",";
			for (int i = 0; i < declaration.Length; i++)
			{
				char c = declaration[i];
				if (c == '(') depth++;
				else if (c == ')') depth--;
				else if (c == ',' && depth == 0)
				{
					string part = declaration.Substring(start, i - start).Trim();
					if (part.Length > 0)
						names.Add(part.Split(new[] { ' ', '\t', '\r', '\n' }, 2)[0]);
					start = i + 1;
				}
			}
			return names;
		}

		/// <summary>
		/// Runs the batch and answers: per statement its result set (if any) and a DONE (DONEINPROC inside an RPC)
		/// with the row count; DONE_MORE on all but the last. An error from the engine, or a value that does not
		/// fit its column, answers with an ERROR token instead, which the client throws as SqlException.
		/// </summary>
		void Execute(string sql, IDictionary<string, object> parameters, bool rpc)
		{
			TdsWriter w = new TdsWriter();
			try
			{
				List<StatementResult> results = engine.Execute(sql, parameters);
				for (int i = 0; i < results.Count; i++)
				{
					StatementResult sr = results[i];
					int status = 0, curCmd = 0;
					long count = 0;
					if (sr.ResultSet != null && sr.ResultSet.Columns.Count > 0)
					{
						w.ResultSet(sr.ResultSet);
						status = 0x10;
						curCmd = 0xC1;  // SELECT: the count is not taken as rows affected
						count = sr.ResultSet.Rows.Count;
					}
					else if (sr.RowsAffected >= 0)
					{
						status = 0x10;
						count = sr.RowsAffected;
					}
					if (rpc || i < results.Count - 1)
						status |= 0x01;
					w.Done(rpc ? 0xFF : 0xFD, status, curCmd, count);
				}
				if (rpc)
				{
					w.Byte(0x79);   // RETURNSTATUS
					w.Int(0);
					w.Done(0xFE, 0, 0, 0);
				}
				else if (results.Count == 0)
					w.Done(0xFD, 0, 0, 0);
			}
			catch (Exception e)
			{
				SendError(e, rpc);
				return;
			}
			w.Send(net, Reply, packetSize);
		}

		/// <summary>ERROR token (the EngineException's number, else 50000) and a DONE with the error bit.</summary>
		void SendError(Exception e, bool rpc)
		{
			TdsWriter w = new TdsWriter();
			EngineException ee = e as EngineException;
			w.Error(ee != null ? ee.Number : 50000, e.Message);
			w.Done(rpc ? 0xFE : 0xFD, 0x0002, 0, 0);
			w.Send(net, Reply, packetSize);
		}

		/// <summary>Attention (cancel): every request is answered whole before the next is read, so only acknowledge.</summary>
		void Attention()
		{
			TdsWriter w = new TdsWriter();
			w.Done(0xFD, 0x0020, 0, 0);
			w.Send(net, Reply, packetSize);
		}
	}
}

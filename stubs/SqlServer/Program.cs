// Stand-in for SQL Server (TDS listener over SQLite).
// Speaks as much of the TDS protocol as System.Data.SqlClient under Mono needs and runs
// every batch on a SQLite database file through Engine.
//
// Usage: dotnet SqlServer.dll [--port N] [--db path] [--schema path]
//   --port    TCP port on 127.0.0.1 (default 14330)
//   --db      SQLite database file, made from the schema on first start (default pmr.db in the current directory)
//   --schema  T-SQL schema file (default sql/schema.sql in the current directory, i.e. run from the repository root)
// Prints "listening on 127.0.0.1:N" once it accepts connections; runs until killed.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn
{
	static class Program
	{
		static int Main(string[] args)
		{
			int port = 14330;
			string db = "pmr.db", schema = "sql/schema.sql";
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				switch (args[i])
				{
					case "--port": port = int.Parse(args[i + 1]); break;
					case "--db": db = args[i + 1]; break;
					case "--schema": schema = args[i + 1]; break;
					default: Console.Error.WriteLine("unknown argument " + args[i]); return 2;
				}
			}
			Engine engine = new Engine(db, schema);
			TcpListener listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Console.WriteLine("listening on 127.0.0.1:" + port);
			while (true)
			{
				TcpClient client = listener.AcceptTcpClient();
				client.NoDelay = true;
				Thread t = new Thread(() => new TdsSession(client, engine).Run());
				t.IsBackground = true;
				t.Start();
			}
		}
	}
}

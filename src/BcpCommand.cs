/*
 * Loads a text file into a SQL Server table by running the bcp command-line tool as a hidden child
 * process. Both Import overloads fill any null server or database argument from the
 * Mitavel.DBProvider.root connection string in the app settings. They then build a quoted bcp "in"
 * argument line, passing every value through EscapeArgument, and hand it to doBcpCommand.
 * doBcpCommand starts bcp, reads its standard output to the end and waits for it to exit. It turns
 * a start failure or a non-zero exit code into ExecCommandException. The SQL-login overload also
 * takes the user and password from that connection string and the table owner from another app
 * setting.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.SqlServer.Server;
namespace Mitavel.Zenderel.PMR
{
	/// <summary>
	/// bcp数据导入类
	/// 数据文件与表之间列的对应关系可参考http://msdn2.microsoft.com/en-us/library/ms188992.aspx
	/// </summary>
	public class BcpCommand
	{
		/// <summary>
		/// Executable that doBcpCommand starts. By default it is a bare file name, so the operating
		/// system locates it when the process is launched. Because the field is public and static,
		/// a new value applies to every later import in the process.
		/// </summary>
		public static string BcpExecutePath;
		static BcpCommand ()
		{
			BcpExecutePath ="bcp.exe";
		}
		
		/// <summary>
		/// 使用bcp批量拷入SqlServer中的数据
		/// 相关参数说明可参考http://msdn2.microsoft.com/en-us/library/ms162802(en-US,SQL.90).aspx
		/// </summary>
		/// <param name="server">服务器名</param>
		/// <param name="dbUser">数据库登陆用户</param>
		/// <param name="dbPassword">数据库登陆口令</param>
		/// <param name="dbName">数据入库库名</param>
		/// <param name="tableName">入库表</param>
		/// <param name="textFilePath">被导入的文本文件路径</param>
		/// <param name="formatFilePath">对应的格式文件路径</param>
		public void Import(string server,string dbName, string dbUser, string dbPassword, string tableName, string textFilePath,string formatFilePath)
		{
		    // If this setting is missing, sConnStr is null and the Split call below throws a
		    // NullReferenceException before bcp is started.
		    string sConnStr = ConfigurationSettings.AppSettings["Mitavel.DBProvider.root"];
            string[] cfgElems= sConnStr.Split(';');
            string userDatasource="";
            string userInitCatelog = "";
            string userUserID = "";
            string userPassword = "";

            foreach (string strElem in cfgElems)
            {
                // Each ';' part is split at its first '=' only, so "Password=a=b" yields the value
                // "a=b". Parts with no '=' are ignored, and a key that appears twice keeps its
                // last value.
                int npos = strElem.IndexOf("=");
                if (npos >= 0)
                {
                    // The key is lower-cased and its spaces are removed, so "Data Source" and
                    // "DataSource" both match "datasource". The value keeps its original case and
                    // spaces.
                    string cfgItemName = strElem.Substring(0, npos).ToLower().Replace(" ", "");
                    string cfgItemValue  = strElem.Substring(npos + 1, strElem.Length - npos - 1);

                    switch (cfgItemName)
                    {
                        case "datasource":
                            userDatasource = cfgItemValue;
                            break;
                        case "initialcatalog":
                            userInitCatelog = cfgItemValue;
                            break;
                        case "userid":
                            userUserID = cfgItemValue;
                            break;
                        case "password":
                            userPassword = cfgItemValue;
                            break;
                    }
                }
            }

		    // Only null triggers the fallback to the configured value; an empty string is passed
		    // to bcp as an empty argument.
		    if (server==null)
                server = userDatasource;
            if (dbName==null)
                dbName = userInitCatelog;
            if (dbUser==null)
                dbUser = userUserID;
            if(dbPassword==null)
                dbPassword = userPassword;

		    // Owner part of the three-part table name; "dbo" when the setting is absent.
		    string cfgTableOwner = ConfigurationSettings.AppSettings["Mitavel.BcpCommand.TableOwner"];
            if (cfgTableOwner == null)
                cfgTableOwner = "dbo";
		    // Example: dbName "Pm", table "cdd_RLCFP" and owner "dbo" give the target
		    // "[Pm].dbo.[cdd_RLCFP]". -f names the format file that maps file columns to table
		    // columns, and -F 2 starts loading at the second row, so the first line is skipped. -k
		    // keeps empty fields as NULL instead of applying column defaults.
		    string argumentString=string.Format("\"[{0}].{7}.[{1}]\" in \"{2}\" -S \"{3}\" -U \"{4}\" -P \"{5}\" -f \"{6}\" -F 2 -k",
                EscapeArgument(dbName),EscapeArgument(tableName),EscapeArgument(textFilePath),EscapeArgument(server),
                EscapeArgument(dbUser),EscapeArgument(dbPassword),EscapeArgument(formatFilePath),EscapeArgument(cfgTableOwner));
			doBcpCommand(argumentString);
		}


        /// <summary>
        /// 使用集成登录方式，将数据文件导入数据库中。
        /// </summary>
        /// <param name="server">服务器名</param>
        /// <param name="dbName">数据入库库名</param>
        /// <param name="tableName">入库表</param>
        /// <param name="textFilePath">被导入的文本文件路径</param>
        /// <param name="formatFilePath">对应的格式文件路径</param>
        public void Import(string server,  string dbName, string tableName, string textFilePath, string formatFilePath)
        {
            // Only the server and catalog parts are read here; user and password parts of the
            // connection string play no role with a trusted connection.
            string sConnStr = ConfigurationSettings.AppSettings["Mitavel.DBProvider.root"];
            string[] cfgElems = sConnStr.Split(';');
            string userDatasource = "";
            string userInitCatelog = "";

            foreach (string strElem in cfgElems)
            {
                int npos = strElem.IndexOf("=");
                if (npos >= 0)
                {
                    string cfgItemName = strElem.Substring(0, npos).ToLower().Replace(" ", "");
                    string cfgItemValue = strElem.Substring(npos + 1, strElem.Length - npos - 1);

                    switch (cfgItemName)
                    {
                        case "datasource":
                            userDatasource = cfgItemValue;
                            break;
                        case "initialcatalog":
                            userInitCatelog = cfgItemValue;
                            break;
                    }
                }
            }

            if (server == null)
                server = userDatasource;
            if (dbName == null)
                dbName = userInitCatelog;

            // Same layout as the SQL-login overload, but -T replaces -U/-P so bcp logs in with the
            // current Windows identity. The owner here is always dbo, not the configured one.
            string argumentString = string.Format("\"[{0}].dbo.[{1}]\" in \"{2}\" -S \"{3}\" -T -f \"{4}\" -F 2 -k", EscapeArgument(dbName), EscapeArgument(tableName),
                EscapeArgument(textFilePath),  EscapeArgument(server), EscapeArgument(formatFilePath));
            doBcpCommand(argumentString);
        }

        /// <summary>
        /// 转义命令行参数中的双引号。
        /// </summary>
        internal static string EscapeArgument(string value)
        {
            // A null value is returned unchanged, and string.Format renders it as empty text
            // between the quotes.
            if (value == null)
                return value;
            // Each double quote becomes a backslash-escaped quote, for example a"b becomes a\"b
            // inside the quotes that the callers wrap around every value.
            return value.Replace("\"", "\\\"");
        }

	    private static void doBcpCommand(string argumentString)
		{
			ProcessStartInfo psi = new ProcessStartInfo();
			psi.FileName=BcpExecutePath; 
			psi.Arguments=argumentString;
			// No error dialog, no window and no shell. UseShellExecute must be false for the
			// standard streams to be redirected.
			psi.ErrorDialog=false;
			psi.WindowStyle=ProcessWindowStyle.Hidden;
			psi.CreateNoWindow=true;
			psi.UseShellExecute=false;
			psi.RedirectStandardError=true;
			psi.RedirectStandardOutput=true;
            Process p;
            try
            {
                // Any start failure, such as a missing executable, is wrapped with the attempted
                // path and kept as the inner exception.
                p = Process.Start(psi);
            }
            catch (Exception ex)
            {
                throw new ExecCommandException(string.Format("启动 bcp 发生错误, 请检查 {0} 文件是否存在。\r\n {1}", psi.FileName, ex.Message),ex);
            }
            using (p)
            {
                // Output is read to the end before WaitForExit, so bcp cannot stall on a full
                // output pipe. The captured text becomes part of the error message when the exit
                // code is non-zero.
                string stdOut = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode != 0)
                {
                    throw new ExecCommandException(string.Format("BCP.EXE 返回错误:{0}\r\n{1}", p.ExitCode, stdOut));
                }
                p.Close();
            }
        }
	}

    /// <summary>
    /// 当执行系统命令返回错误时抛出的异常。
    /// </summary>
    [global::System.Serializable]
    public class ExecCommandException : Exception
    {
        /// <summary>
        /// Raised by doBcpCommand; CDDCommand rethrows it unchanged. The protected constructor
        /// restores an instance from serialized data, matching the Serializable attribute.
        /// </summary>
        public ExecCommandException() { }
        public ExecCommandException(string message) : base(message) { }
        public ExecCommandException(string message, Exception inner) : base(message, inner) { }
        protected ExecCommandException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
    }

}

/*
 * Converts a log file into text files with the external cdd2txt program and bulk-loads each
 * recognised output into its own table through BcpCommand. Import resolves the template path and
 * runs DoCDD2TXT, then DoCDDImport. That order is required because DoCDDImport reads the files
 * cdd2txt leaves in a LOGTEMP folder beside the executable. DoCDDImport maps four fixed file names
 * to format files and tables and imports them with connection settings taken from configuration.
 * It deletes LOGTEMP with all its contents after the loop, and also when an import throws. Static
 * fields hold the executable path and the format-file paths shared by all instances.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
namespace Mitavel.Zenderel.PMR
{
	/// <summary>
	/// CDD.exe命令调用及解析.
	/// </summary>
	public class CDDCommand
	{
		/// <summary>
		/// Set once by the static constructor. Its folder is both the working directory of cdd2txt
		/// and the parent of LOGTEMP.
		/// </summary>
		public static string CDDExecutePath;
		/// <summary>
		/// Format-file paths, null until InitFormatFile fills them at the start of each
		/// DoCDDImport.
		/// </summary>
		private static string RLCFPfmtFile = null, RLDEPfmtFile = null, RLNRPfmtFile = null, RLDEP_EXTfmtFile = null;
		static CDDCommand()
		{
			CDDExecutePath=ConfigurationSettings.AppSettings["Mitavel.CDDCommand.ExecutePath"];
			if (CDDExecutePath == null)
				CDDExecutePath ="cdd2txt.exe";
			// Path.GetDirectoryName returns an empty string for a bare name such as "cdd2txt.exe",
			// so only bare names get the application base directory in front. Paths with a folder
			// part stay as given.
			if (Path.GetDirectoryName(CDDExecutePath) == string.Empty)
				CDDExecutePath =Path.Combine(AppDomain.CurrentDomain.BaseDirectory, CDDExecutePath);
		}
		/// <summary>
		/// logfile
		/// </summary>
        public void Import(string logfile)
        {
			// A missing or empty setting falls back to CDDUpload.xml in the application base
			// directory.
			string cddTemplateFile=System.Configuration.ConfigurationSettings.AppSettings["Mitavel.CDDCommand.TemplateFile"];
			if(cddTemplateFile==null || cddTemplateFile==string.Empty)
				cddTemplateFile = AppDomain.CurrentDomain.BaseDirectory + "\\CDDUpload.xml";
			Import(logfile, cddTemplateFile);
        }

		/// <summary>
		/// logfile,cddTemplateFile
		/// </summary>
        public void Import(string logfile, string cddTemplateFile)
        {
            // A null or empty log file means there is nothing to convert. The method returns
            // without running cdd2txt or touching LOGTEMP.
            if (logfile == null || logfile == string.Empty)
                return;
            if (cddTemplateFile == null ||cddTemplateFile ==string.Empty)
                throw new CDDCommandException("参数CddTemplateFile不能为空.");
            if (Path.GetDirectoryName(cddTemplateFile) == string.Empty)
				cddTemplateFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, cddTemplateFile);
			
			//调用cdd2txt.exe将数据文件转化为逗号分割的文本文件
			DoCDD2TXT(logfile, cddTemplateFile);
			
			//读取出生成的文件，进行入库。
			DoCDDImport();
        }

		/// <summary>
		/// Reads the four settings again on every import. A missing or empty value falls back to a
		/// fixed file in the base directory. A bare name such as "RLDEPfmt.xml" from configuration
		/// is then placed in the base directory.
		/// </summary>
		private static void InitFormatFile()
		{
			RLCFPfmtFile=System.Configuration.ConfigurationSettings.AppSettings["Mitavel.CDDCommand.RLCFPfmtFile"];			
			RLDEPfmtFile=System.Configuration.ConfigurationSettings.AppSettings["Mitavel.CDDCommand.RLDEPfmtFile"];			
			RLNRPfmtFile=System.Configuration.ConfigurationSettings.AppSettings["Mitavel.CDDCommand.RLNRPfmtFile"];			
			RLDEP_EXTfmtFile=System.Configuration.ConfigurationSettings.AppSettings["Mitavel.CDDCommand.RLDEP_EXTfmtFile"];
			if (RLCFPfmtFile == null || RLCFPfmtFile == string.Empty)
				RLCFPfmtFile = AppDomain.CurrentDomain.BaseDirectory + "\\RLCFPfmt.xml";
			if (RLDEPfmtFile == null || RLDEPfmtFile == string.Empty)
				RLDEPfmtFile = AppDomain.CurrentDomain.BaseDirectory + "\\RLDEPfmt.xml";
			if (RLNRPfmtFile == null || RLNRPfmtFile == string.Empty)
				RLNRPfmtFile = AppDomain.CurrentDomain.BaseDirectory + "\\RLNRPfmt.xml";
			if (RLDEP_EXTfmtFile == null || RLDEP_EXTfmtFile == string.Empty)
				RLDEP_EXTfmtFile = AppDomain.CurrentDomain.BaseDirectory + "\\RLDEP_EXTfmt.xml";
			if (Path.GetDirectoryName(RLCFPfmtFile) == string.Empty)
				RLCFPfmtFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, RLCFPfmtFile);
			if(Path.GetDirectoryName(RLDEPfmtFile)==string.Empty)
				RLDEPfmtFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, RLDEPfmtFile);
			if(Path.GetDirectoryName(RLNRPfmtFile)==string.Empty)
				RLNRPfmtFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, RLNRPfmtFile);
			if(Path.GetDirectoryName(RLDEP_EXTfmtFile)==string.Empty)
				RLDEP_EXTfmtFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, RLDEP_EXTfmtFile);
		}
			
		private static void DoCDDImport()
		{
			InitFormatFile();
			// If LOGTEMP does not exist, GetFiles throws DirectoryNotFoundException, which is not
			// caught here.
			string srcPath = Path.GetDirectoryName(CDDExecutePath) + "\\LOGTEMP";
			DirectoryInfo folder = new DirectoryInfo(srcPath);
			FileInfo[] files = folder.GetFiles();
			// An empty folder aborts before any import, and the folder is not deleted in this
			// case.
			if (files.Length == 0)
				throw new CDDCommandException("cdd2txt没有生成文件");
			for (int i = 0; i < files.Length; i++)
			{
				string dataFile = string.Empty;
				string fmtFile = string.Empty;
				string table = string.Empty;

				FileInfo fileInfo = files[i];
				
				// Names are compared exactly and case-sensitively after trimming. Any other file
				// leaves fmtFile empty and is skipped below, but it is still removed when the
				// folder is deleted.
				if (fileInfo.Name.Trim().Equals("TMP_RLCFP_ALL.txt"))
				{
					fmtFile = RLCFPfmtFile;
					table = "cdd_RLCFP";
				}
				else if (fileInfo.Name.Trim().Equals("TMP_RLDEP_ALL.txt"))
				{
					fmtFile = RLDEPfmtFile;
					table = "cdd_RLDEP";
				}
				else if (fileInfo.Name.Trim().Equals("TMP_RLNRP_ALL.txt"))
				{
					fmtFile = RLNRPfmtFile;
					table = "cdd_RLNRP";
				}
				else if (fileInfo.Name.Trim().Equals("TMP_RLDEP_ALL_EXT.txt"))
				{
					fmtFile = RLDEP_EXTfmtFile;
					table = "cdd_RLDEP_EXT";
				}
				dataFile = fileInfo.DirectoryName + "\\" + fileInfo.Name;
				// dataFile always has a value at this point, so only files with unmatched names
				// are skipped.
				if (fmtFile.Length == 0 || dataFile.Length == 0)
					continue;
					
				try
				{
					BcpCommand bcp = new BcpCommand();
					// All four connection arguments are null, so BcpCommand takes server,
					// database, user and password from configuration. Files are processed in
					// GetFiles order, and tables loaded before a failing file keep their rows.
					bcp.Import(null,null, null,null, table, dataFile, fmtFile);
				}
				catch(ExecCommandException ex)
				{
					// The folder is removed before rethrowing so the next run does not pick up
					// stale output. bcp failures keep their type, while other errors become
					// CDDCommandException carrying only the message.
					folder.Delete(true);
					throw ex;
				}
				catch (Exception ex)
				{
					folder.Delete(true);
					throw new CDDCommandException(ex.Message);
				}
			}
			// Cleanup after every recognised file has been loaded.
			folder.Delete(true);
			
		}

		private static void DoCDD2TXT(string logfile, string cddTemplateFile)
		{
			// The template path is passed first and the log file second, the reverse of the
			// parameter order. Both values are escaped and quoted.
			string argumentString=string.Format("\"{1}\" \"{0}\"",BcpCommand.EscapeArgument(logfile), BcpCommand.EscapeArgument(cddTemplateFile));

			ProcessStartInfo psi = new ProcessStartInfo();
			// cdd2txt runs in its own folder, which is where DoCDDImport looks for LOGTEMP.
			psi.WorkingDirectory=Path.GetDirectoryName(CDDExecutePath);
			psi.FileName = CDDExecutePath; 
			psi.Arguments = argumentString;
			psi.ErrorDialog=false;
			psi.WindowStyle=ProcessWindowStyle.Hidden;
			psi.CreateNoWindow=true;
			psi.UseShellExecute=false;
			psi.RedirectStandardError=true;
			psi.RedirectStandardOutput=true;
			Process p;
			try
			{
				p=Process.Start(psi);
			}
			catch (Exception ex)
			{
				throw new CDDCommandException(string.Format("启动 cdd2txt 发生错误, 请检查 {0} 文件是否存在。\r\n {1}", psi.FileName, ex.Message), ex);
			}
			using (p)
			{
				// Standard error is drained in the background and standard output is read to the
				// end before WaitForExit, so a full pipe cannot block cdd2txt before it exits.
				p.BeginErrorReadLine();
				string stdOut = p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				if (p.ExitCode != 0)
				{
					// A non-zero exit code stops Import before any table is loaded, and cdd2txt's
					// standard output becomes part of the message.
					throw new CDDCommandException(string.Format("cdd2txt.EXE 返回错误:{0}\r\n{1}", p.ExitCode, stdOut));
				}
				p.Close();
			}
		}
	}

	/// <summary>
	/// 当执行 cdd2txt 命令返回错误时抛出的异常。
	/// </summary>
	[global::System.Serializable]
	public class CDDCommandException : Exception
	{
		/// <summary>
		/// Raised for a missing template, a cdd2txt start failure or non-zero exit, an empty
		/// LOGTEMP, and non-bcp errors during loading.
		/// </summary>
		public CDDCommandException() { }
		public CDDCommandException(string message) : base(message) { }
		public CDDCommandException(string message, Exception inner) : base(message, inner) { }
		protected CDDCommandException(
		  System.Runtime.Serialization.SerializationInfo info,
		  System.Runtime.Serialization.StreamingContext context)
			: base(info, context) { }
	}
}

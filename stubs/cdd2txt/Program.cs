// Stand-in for cdd2txt.exe, the converter that CDDCommand (src/CDDCommand.cs) runs to turn a BSC's
// CDD printout log into the text files it bulk-loads into the cdd_* tables.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Cdd2Txt
{
	/// <summary>
	/// cdd2txt "模板文件" "日志文件". Each File element of the template (CDDUpload.xml) names one printout of
	/// the log by its command line and the columns to take from it; the printout is written to
	/// LOGTEMP\Name under the working directory, tab separated, header row first, "\r\n" after each row.
	/// A printout that the log does not hold gives no file. An unreadable template or log exits with 1.
	/// </summary>
	class Program
	{
		static int Main(string[] args)
		{
			if (args.Length != 2)
			{
				Console.WriteLine("用法: cdd2txt 模板文件 日志文件");
				return 2;
			}
			XmlDocument template = new XmlDocument();
			string[] log;
			try
			{
				// Read through File so that the paths CDDCommand builds with '\' reach the file system as
				// the other paths of the program do.
				using (Stream s = File.OpenRead(args[0]))
					template.Load(s);
				log = File.ReadAllLines(args[1]);
			}
			catch (Exception ex)
			{
				Console.WriteLine("cdd2txt 无法读取文件: " + ex.Message);
				return 1;
			}

			Directory.CreateDirectory("LOGTEMP");
			foreach (XmlElement file in template.DocumentElement.SelectNodes("File"))
			{
				string[] names;
				List<string[]> rows;
				if (!ReadPrintout(log, file.GetAttribute("Command"), out names, out rows))
					continue;
				XmlNodeList columns = file.SelectNodes("Column");
				using (StreamWriter w = new StreamWriter(Path.Combine("LOGTEMP", file.GetAttribute("Name"))))
				{
					w.NewLine = "\r\n";
					string[] line = new string[columns.Count];
					for (int i = 0; i < columns.Count; i++)
						line[i] = ((XmlElement)columns[i]).GetAttribute("Name");
					w.WriteLine(string.Join("\t", line));
					foreach (string[] row in rows)
					{
						// A column the printout lacks, or a row too short for it, stays empty.
						for (int i = 0; i < columns.Count; i++)
						{
							int at = Array.IndexOf(names, ((XmlElement)columns[i]).GetAttribute("Name").ToUpperInvariant());
							line[i] = at >= 0 && at < row.Length ? row[at] : "";
						}
						w.WriteLine(string.Join("\t", line));
					}
				}
			}
			return 0;
		}

		/// <summary>
		/// Finds the printout whose command line ("&lt;RLDEP:CELL=ALL;") is the given command and reads it:
		/// the title line, the line of column names, then one row of whitespace-separated values a line up
		/// to a blank line, END or the next command line.
		/// </summary>
		static bool ReadPrintout(string[] log, string command, out string[] names, out List<string[]> rows)
		{
			names = null;
			rows = new List<string[]>();
			int i = 0;
			while (i < log.Length && !IsCommand(log[i], command))
				i++;
			if (i == log.Length)
				return false;
			// Skip the title and the blank lines around it up to the column names.
			int textLines = 0;
			for (i++; i < log.Length && textLines < 2; i++)
			{
				if (log[i].Trim().Length == 0)
					continue;
				if (++textLines == 2)
					names = Split(log[i].ToUpperInvariant());
			}
			if (names == null)
				return false;
			for (; i < log.Length; i++)
			{
				string value = log[i].Trim();
				if (value.Length == 0 || value == "END" || value.StartsWith("<"))
					break;
				rows.Add(Split(value));
			}
			return true;
		}

		static bool IsCommand(string line, string command)
		{
			string value = line.Trim();
			if (!value.StartsWith("<"))
				return false;
			value = value.Substring(1).TrimEnd(';', ' ').Replace(" ", "");
			return string.Equals(value, command.Replace(" ", ""), StringComparison.OrdinalIgnoreCase);
		}

		static string[] Split(string line)
		{
			return line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		}
	}
}

/*
 * Exception that carries only a message, passed to System.Exception.
 */
using System;

namespace Mitavel.Zenderel.PMR
{
	public class MtrParserException : System.Exception
	{
		public MtrParserException(string message) : base(message)
		{
		}
	}
}

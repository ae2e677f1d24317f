using System;
using System.Diagnostics;

namespace belnofen.security.dl30.LCA
{
	public class ExecCmd
	{
		public delegate void ExecCallbackDelegate();

		private string _pathWork = "";

		public string WorkPath
		{
			get
			{
				return _pathWork;
			}
			set
			{
				_pathWork = value;
			}
		}

		public ExecCmd(string pathWork)
		{
			_pathWork = pathWork;
		}

		/// <summary>
		/// Runs cmd through the shell named by the ComSpec variable, with the whole command quoted
		/// after /c.
		/// </summary>
		public ExecResult ExecuteComSpec(string pathWork, string cmd)
		{
			string environmentVariable = Environment.GetEnvironmentVariable("ComSpec");
			return Execute(pathWork, environmentVariable, string.Format("/c \"{0}\"", cmd));
		}

		public ExecResult Execute(string pathWork, string exec, string cmd)
		{
			ExecResult result = ExecResult.Init();
			ProcessStartInfo processStartInfo = new ProcessStartInfo();
			processStartInfo.FileName = exec;
			processStartInfo.Arguments = cmd;
			processStartInfo.CreateNoWindow = true;
			processStartInfo.UseShellExecute = false;
			processStartInfo.RedirectStandardOutput = true;
			processStartInfo.RedirectStandardError = true;
			processStartInfo.WorkingDirectory = pathWork;
			try
			{
				using (Process process = Process.Start(processStartInfo))
				{
					result.STDO = process.StandardOutput.ReadToEnd();
					result.STDE = process.StandardError.ReadToEnd();
					// Waits at most 10 seconds after output is read. If the process is still
					// running, Status is false and ExitCode stays 0.
					process.WaitForExit(10000);
					result.Status = process.HasExited;
					if (result.Status)
					{
						result.ExitCode = process.ExitCode;
					}
				}
			}
			catch (Exception ex)
			{
				// Start failures, such as a missing program or bad working directory, are reported
				// through Message with Status false.
				result.Status = false;
				result.Message = ex.Message;
			}
			return result;
		}
	}
}

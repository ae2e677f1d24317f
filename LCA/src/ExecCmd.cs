using System;
using System.Diagnostics;
using System.Threading.Tasks;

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
			return Execute(pathWork, Environment.GetEnvironmentVariable("ComSpec"), string.Format("/c \"{0}\"", cmd));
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
					// Both streams are read while the process runs, so neither pipe can fill and
					// stall it. Waits at most 10 seconds; if the process is still running, Status
					// is false, ExitCode stays 0 and no output is taken.
					Task<string> stdo = process.StandardOutput.ReadToEndAsync();
					Task<string> stde = process.StandardError.ReadToEndAsync();
					process.WaitForExit(10000);
					result.Status = process.HasExited;
					if (result.Status)
					{
						result.STDO = stdo.Result;
						result.STDE = stde.Result;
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

/*
 * Holds a process run's exit code, success flag, standard output, error output and message. Init
 * empties all strings.
 */
namespace belnofen.security.dl30.LCA
{
	public struct ExecResult
	{
		public int ExitCode;

		public bool Status;

		public string STDO;

		public string STDE;

		public string Message;

		public static ExecResult Init()
		{
			return new ExecResult
			{
				ExitCode = 0,
				Status = false,
				STDO = "",
				STDE = "",
				Message = ""
			};
		}
	}
}

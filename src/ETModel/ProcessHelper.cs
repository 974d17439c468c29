/*
 * Starts an external process and can wait for it. On Windows, when not waiting, the shell starts
 * the process and no output is redirected; otherwise both streams are redirected. When waiting, a
 * non-zero exit code throws with the captured output and error. Any failure is rethrown wrapped
 * with the full working directory and the command line.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace ETModel
{
	public static class ProcessHelper
	{
		public static Process Run(string exe, string arguments, string workingDirectory = ".", bool waitExit = false)
		{
		    try
			{
			    bool stdout = true;
			    bool stderr = true;
				bool useShellExecute = false;
				if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
				{
					stdout = false;
					stderr = false;
					useShellExecute = true;
				}

				// Waiting overrides the Windows choice, because output can only be read when it is
				// redirected, and redirection requires UseShellExecute to be false.
				if (waitExit)
				{
					stdout = true;
					stderr = true;
					useShellExecute = false;
				}
				Console.WriteLine(exe);
				var process =  Process.Start(new ProcessStartInfo
				{
					FileName = exe,
					Arguments = arguments,
					CreateNoWindow = true,
					UseShellExecute = useShellExecute,
					WorkingDirectory = workingDirectory,
					RedirectStandardOutput = stdout,
					RedirectStandardError = stderr,
				});
				
				if (waitExit)
				{
					// Both pipes are drained while waiting, so a child with much output cannot block.
					var output = process.StandardOutput.ReadToEndAsync();
					string error = process.StandardError.ReadToEnd();
					process.WaitForExit();
					if (process.ExitCode != 0)
					{
						throw new Exception($"{output.Result} {error}");	
					}
				}

				return process;
			}
			catch (Exception e)
			{
				throw new Exception($"dir: {Path.GetFullPath(workingDirectory)}, command: {exe} {arguments}", e);
			}
		}
	}
}

using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class JobTests
{
	// Starts the program as a user does and types the commands (split at ", "). Returns the
	// screens: the first, then one after each command; what the stand-ins print ends the one
	// before.
	static string[] Run(string commands, string platform = "", string folder = null)
	{
		Process program = Process.Start(new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "MetroMap.dll") + " " + platform)
		{
			WorkingDirectory = folder ?? Directory.CreateTempSubdirectory().FullName,
			RedirectStandardInput = true,
			RedirectStandardOutput = true
		});
		program.StandardInput.Write(commands.Replace(", ", "\n"));
		program.StandardInput.Close();
		Assert.True(program.WaitForExit(60000));
		return program.StandardOutput.ReadToEnd().Split("camera ")[1..];
	}

	[Fact]
	public void RouteLightsStationsAndPathsWithTime()
	{
		string[] s = Run("press I Know, tap 2, tap 2, tap 2, tap 9, tap 30");
		Assert.Contains("stations\n", s[3]);
		Assert.EndsWith("stations 2:green 1001:green 4:green 5:green 6:green 1002:green 8:green 9:green\npaths 2-1001 4-1001 4-5 5-6 6-1002 8-1002 8-9\ngui btn | refleash | Est. Time: 14min\n", s[5]);
		Assert.EndsWith("paths 2-1001 30-1001\ngui btn | refleash | Est. Time: 9min\n", s[6]);
	}
}

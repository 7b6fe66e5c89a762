using System;
using System.IO;
using Xunit;

// The engine's state is static: one test at a time, each starting with Engine.Reset().
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Log
{
	// the engine's log lines (standard output) from here on
	public static StringWriter Capture()
	{
		var w = new StringWriter();
		// A later Capture replaces this writer, and earlier lines stay in the old one.
		Console.SetOut(w);
		return w;
	}
}

// Stand-in for the CAD program's executable: no CAD program runs here, so it never registers itself
// in the running object table and exits after a few seconds (SWRunner then reports the licence unavailable).
using System;
using System.Threading;

static class Program
{
    static int Main(string[] args)
    {
        Console.Error.WriteLine("CAD program stand-in ({0}): no CAD program here, exiting", string.Join(" ", args));
        Thread.Sleep(3000);
        return 1;
    }
}

// Stand-in for a Datecs BluePad / BlueCash terminal and its bank host, started from the command line.
namespace PinPadDevices.Datecs
{
    public class DatecsStandIn : IStandIn
    {
        public string Mode => "datecs";

        public string Usage => "DEVICEPORT [HOSTPORT]   terminal on the serial port DEVICEPORT, bank host on 127.0.0.1:HOSTPORT (default 5656)";

        public void Run(string[] args)
        {
            using var host = new DatecsBankHost(args.Length > 1 ? int.Parse(args[1]) : 5656);
            using var terminal = new DatecsTerminal(args[0], host.Port);
            host.Start();
            terminal.Start();
            Console.WriteLine($"Datecs terminal on {args[0]}, bank host on 127.0.0.1:{host.Port}");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}

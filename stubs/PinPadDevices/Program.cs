// Stand-ins for the payment terminals, bank hosts and clouds that this machine lacks: one mode per family.
using PinPadDevices;

var standIns = typeof(IStandIn).Assembly.GetTypes()
    .Where(type => typeof(IStandIn).IsAssignableFrom(type) && !type.IsAbstract)
    .Select(type => (IStandIn)Activator.CreateInstance(type))
    .OrderBy(standIn => standIn.Mode)
    .ToList();
var selected = standIns.FirstOrDefault(standIn => standIn.Mode == args.FirstOrDefault());

if (selected == null)
{
    Console.Error.WriteLine("usage: PinPadDevices MODE [arguments]");
    standIns.ForEach(standIn => Console.Error.WriteLine($"  {standIn.Mode} {standIn.Usage}"));
    return 1;
}

selected.Run(args.Skip(1).ToArray());
return 0;

// A cash register's use of the library: list the supported pin pads, or run one operation on a pin pad.
using System.Globalization;
using Common.Enums;
using Common.Exceptions;
using Common.Interfaces;
using Common.Models;
using PinPadService;
using PinPadService.Enums;
using PinPadService.Interfaces;
using PinPadService.Models;
using PinPadService.Models.Exceptions;

// Each "--name value" pair goes into options under the name without its dashes; every other
// argument goes into words, in order.
var options = new Dictionary<string, string>();
var words = new List<string>();
for (var i = 0; i < args.Length; i++)
{
    // A "--" argument is an option only when a value follows it, so a trailing "--baud" stays a
    // word. Example: "K300 COM3 pay 12.50 --baud 9600" gives words [K300, COM3, pay, 12.50] and
    // options {baud: 9600}.
    if (args[i].StartsWith("--") && i + 1 < args.Length)
    {
        // The ++i consumes the value so it is not read again as a word; a repeated option keeps
        // its last value.
        options[args[i].Substring(2)] = args[++i];
    }
    else
    {
        words.Add(args[i]);
    }
}

// The country name is parsed ignoring case, so "bulgaria" works; a name that is not in the enum
// throws ArgumentException.
if (words.Count == 2 && words[0] == "list")
{
    foreach (var pinPad in PinPadServiceFactory.GetSupportedPinPads(Enum.Parse<SupportedCountriesEnum>(words[1], true)))
    {
        // Name and manufacturer are left-aligned in columns of 22 and 12 characters, followed by
        // the pin pad's connection kinds.
        Console.WriteLine($"{pinPad.Name,-22} {pinPad.МanufacturerInfo.Name,-12} {string.Join(", ", pinPad.SupportedCommunication.Keys)}");
    }

    return 0;
}

// Fewer than three words prints the usage and exits with 2, the same code as an unknown operation.
if (words.Count < 3)
{
    Console.Error.WriteLine("usage: PinPadExample list COUNTRY");
    Console.Error.WriteLine("       PinPadExample PINPAD PORTNAME OPERATION [amount ...] [--terminal ID] [--client ID] [--secret SECRET] [--baud RATE] [--country COUNTRY] [--currency CODE]");
    Console.Error.WriteLine("operations: pay AMOUNT | pay-tip AMOUNT TIP | pay-cashback AMOUNT CASHBACK [TIP] | void AMOUNT REFERENCE AUTHCODE");
    Console.Error.WriteLine("            void-cashback AMOUNT CASHBACK REFERENCE AUTHCODE | refund AMOUNT | auth-start AMOUNT | auth-void AMOUNT REFERENCE AUTHCODE");
    Console.Error.WriteLine("            auth-finish AMOUNT REFERENCE AUTHCODE | end-of-day | all | last | bank-test | connection");
    return 2;
}

var pinPadName = Enum.Parse<SupportedPinPadsEnum>(words[0], true);
var country = Enum.Parse<SupportedCountriesEnum>(options.GetValueOrDefault("country", "Bulgaria"), true);
// without --baud, the baud rate of the pin pad's serial configuration, as a cash register pre-fills its settings
IConfiguration serial = null;
// If the pin pad is not supported in the country, or it has no Serial entry, serial stays null and
// the baud rate falls back to 115200.
PinPadServiceFactory.GetSupportedPinPads(country).FirstOrDefault(pinPad => pinPad.PinPadType == pinPadName)?.SupportedCommunication.TryGetValue(SupportedCommunicationEnum.Serial, out serial);
// Terminal, client and secret default to empty strings; an empty client ID makes the factory treat
// the pin pad as not in the cloud.
var settings = new SelectedSettingsPinPad
{
    PinPadName = pinPadName,
    PortName = words[1],
    TerminalID = options.GetValueOrDefault("terminal", string.Empty),
    ClientID = options.GetValueOrDefault("client", string.Empty),
    ClientSecret = options.GetValueOrDefault("secret", string.Empty),
    BaudRateConnection = int.Parse(options.GetValueOrDefault("baud", (serial as SerialDefaultConfiguration)?.BaudRate ?? "115200")),
    CurrenciCode = int.Parse(options.GetValueOrDefault("currency", "975")),
    SupportedCountriesEnum = country,
};
// Amounts are parsed with the invariant culture, so "12.50" needs a dot whatever the machine's
// locale. A missing word throws before any request is sent.
decimal Amount(int index) => decimal.Parse(words[index], CultureInfo.InvariantCulture);
string Word(int index) => words[index];

// The warning callback prints the title and its lines joined with "; ". The service is disposed
// when the program ends.
using var service = PinPadServiceFactory.Create(settings, (title, lines) => Console.WriteLine($"{title}: {string.Join("; ", lines)}"));
try
{
    switch (words[2])
    {
        case "pay": Print(service.MakePayment(Amount(3))); break;
        case "pay-tip": Print(service.MakePayment(Amount(3), Amount(4))); break;
        // With a sixth word, that word goes to the pin pad as the tip. This guarded case must come
        // before the plain one, because case labels are tried in order.
        case "pay-cashback" when words.Count > 5: Print(service.MakePaymentWithCashBack(Amount(3), Amount(4), Amount(5))); break;
        case "pay-cashback": Print(service.MakePaymentWithCashBack(Amount(3), Amount(4))); break;
        case "void": Print(service.VoidPayment(Amount(3), Word(4), Word(5))); break;
        case "void-cashback": Print(service.VoidPaymentWithCashBack(Amount(3), Amount(4), Word(5), Word(6))); break;
        case "refund": Print(service.RefoundPayment(Amount(3))); break;
        case "auth-start": Print(service.StartAuthorization(Amount(3))); break;
        case "auth-void": Print(service.VoidAuthorization(Amount(3), Word(4), Word(5))); break;
        case "auth-finish": Print(service.FinishAuthorization(Amount(3), Word(4), Word(5))); break;
        case "end-of-day": Array.ForEach(service.EndOfDay(), Print); break;
        case "all": Array.ForEach(service.GetAllTransactions(), Print); break;
        case "last": Print(service.GetLastTransaction()); break;
        case "bank-test": Print(service.TestBankConnection()); break;
        case "connection": Console.WriteLine($"Connected: {service.IsPinPadConnection()}"); break;
        // The finally block still disconnects the pin pad before this return.
        default: Console.Error.WriteLine($"unknown operation {words[2]}"); return 2;
    }
}
catch (PinPadBaseError error)
{
    // A pin pad error prints its type and result, then each state indented, and exits with 1.
    Console.WriteLine($"{error.GetType().Name}: {error.Result}");
    Array.ForEach(error.States, state => Console.WriteLine($"  {state}"));
    return 1;
}
catch (NotImplementedException error)
{
    Console.WriteLine(error.Message);
    return 1;
}
catch (CommunicationException error)
{
    Console.WriteLine($"{error.GetType().Name}: {error.Status}");
    return 1;
}
finally
{
    // Disconnect runs after success, after each caught error and after an unknown operation,
    // before the service is disposed.
    service.Disconnect();
}

return 0;

// Prints the result line, then every listed property that the transaction's runtime type has and
// that is not null, then its states.
static void Print(IBaseTransaction transaction)
{
    try
    {
        // Some answers throw NotSupportedException from Result; for those, only IsSucceed is
        // printed.
        Console.WriteLine($"Result: {transaction.Result}  Succeed: {transaction.IsSucceed}");
    }
    catch (NotSupportedException)
    {
        Console.WriteLine($"Succeed: {transaction.IsSucceed}"); // this answer has no result
    }

    foreach (var name in new[] { "TransactionTypeName", "Amount", "CashBack", "Tip", "ReferenceNumber", "AutorizationCode", "TerminalIdentification", "TransactionDateTime" })
    {
        try
        {
            // GetProperty gives null for a property that the type lacks, so that name is skipped.
            // A getter that throws arrives wrapped in TargetInvocationException.
            var value = transaction.GetType().GetProperty(name)?.GetValue(transaction);
            if (value != null)
            {
                Console.WriteLine($"  {name}: {value}");
            }
        }
        catch (System.Reflection.TargetInvocationException)
        {
            // the terminal did not send this field
        }
    }

    try
    {
        // Null states are treated as an empty array, so nothing is printed for them.
        Array.ForEach(transaction.States ?? new string[0], state => Console.WriteLine($"  State: {state}"));
    }
    catch (NotSupportedException)
    {
        // this answer has no states
    }
}

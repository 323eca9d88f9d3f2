// The Phone program: starts the app on the phone and reads commands, printing the screen after each one.
using System;
using System.Linq;
using Devices;

var folder = args.SkipWhile(a => a != "--device").Skip(1).FirstOrDefault();
using var phone = Phone.Start(folder);
Console.WriteLine($"device folder: {phone.Folder} (printer output: {phone.PrinterFolder})");
Console.WriteLine("commands: tap [Nx ]<text>, type <n> <text>, pick <n> <item>, back, scan <code>, ok, yes, no, show, quit");
Console.WriteLine(phone.Screen());
string line;
while ((line = Console.ReadLine()) != null)
{
    var parts = line.Trim().Split(' ', 2);
    var rest = parts.Length > 1 ? parts[1] : "";
    try
    {
        switch (parts[0])
        {
            case "tap":
                var count = rest.Split(' ', 2);
                if (count.Length == 2 && count[0].EndsWith("x") && int.TryParse(count[0].TrimEnd('x'), out var times))
                    phone.Tap(count[1], times);
                else
                    phone.Tap(rest);
                break;
            case "type":
                var entry = rest.Split(' ', 2);
                phone.Type(int.Parse(entry[0]), entry.Length > 1 ? entry[1] : "");
                break;
            case "pick":
                var picker = rest.Split(' ', 2);
                phone.Pick(int.Parse(picker[0]), picker.Length > 1 ? picker[1] : "");
                break;
            case "scan":
                phone.Scan(rest);
                break;
            case "back":
                phone.Back();
                break;
            case "ok":
            case "yes":
            case "no":
                phone.Answer(parts[0]);
                break;
            case "show":
                phone.WaitIdle();
                break;
            case "quit":
                return 0;
            case "":
                continue;
            default:
                Console.WriteLine("unknown command: " + line);
                continue;
        }
    }
    catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
    {
        Console.WriteLine("! " + e.Message);
    }
    catch (InvalidOperationException e)
    {
        Console.WriteLine("! " + e.Message);
        return 1;
    }
    Console.WriteLine(phone.Screen());
}
return 0;

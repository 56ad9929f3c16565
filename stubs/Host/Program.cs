// The program's start (a stand-in for the phone, see README): runs the real app on the headless
// platform, prints the shown page after each command and reads commands from standard input.
using System;
using System.Collections.Concurrent;
using System.Threading;
using CyraNia.Host;

using var phone = new Phone().Start();
Console.WriteLine(phone.Screen());

var commands = new BlockingCollection<string>();
new Thread(() =>
{
    string line;
    while ((line = Console.In.ReadLine()) != null)
        commands.Add(line);
    commands.CompleteAdding();
}) { IsBackground = true }.Start();

while (!commands.IsCompleted)
{
    if (commands.TryTake(out var command, 50))
    {
        Console.WriteLine($"> {command}");
        if (!phone.Run(command))
            Console.WriteLine("(commands: tap TEXT, type TEXT VALUE, back, wait SECONDS, push BODY [KEY])");
        Console.WriteLine(phone.Screen());
    }
    else
    {
        phone.Platform.Wait(0.05);
    }
}

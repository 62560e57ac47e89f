// Stand-in for a TaltaRio unit, from the command line:
//   dotnet run --project stubs/TaltaRioSim -- <deviceType 0-5> <port> [switchAddress]
// then type "button N S" (sends BSTATUS BN=S to the SASIP address) or "switch CH PIN S".
using System;
using TaltaRioSim;

if (args.Length < 2 || !int.TryParse(args[0], out int deviceType) || deviceType < 0 || deviceType > 5
    || !int.TryParse(args[1], out int port) || (args.Length > 2 && args[2].Length != 1))
{
    Console.Error.WriteLine("usage: TaltaRioSim <deviceType 0-5> <port> [switchAddress, one character]");
    return 2;
}

SimulatedUnit unit = new SimulatedUnit(deviceType, port, args.Length > 2 ? args[2] : "A");
unit.Log += Console.WriteLine;
unit.Start();
Console.WriteLine("unit type " + deviceType + " listening on 127.0.0.1:" + unit.Port);

string line;
while ((line = Console.ReadLine()) != null)
{
    string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (w.Length == 3 && w[0] == "button" && int.TryParse(w[1], out int button) && int.TryParse(w[2], out int pressed))
        unit.PressButton(button, pressed);
    else if (w.Length == 4 && w[0] == "switch" && int.TryParse(w[1], out int ch) && int.TryParse(w[2], out int pin) && int.TryParse(w[3], out int on))
        unit.SetSwitch(ch, pin, on);
    else if (w.Length > 0)
        Console.WriteLine("type: button N S | switch CH PIN S");
}
unit.Stop();
return 0;

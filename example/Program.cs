// The start: does the control processor's part for the SIMPL+ module, nothing more.
//   dotnet run --project example -- <deviceType> <deviceIP> <port> <adapterType> <brightnessType> <adapterIPOverride>
// Then type NAME (pulse), NAME=1 / NAME=0 (hold / release), NAME=value (analog) or
// PASSTHROUGH_TEXT=text, with NAME[i] for an array element. Output changes print as NAME=value.
using System;
using Crestron.Logos.SplusLibrary;
using UserModule_TALTARIO_DEVICE_V3_3_1;

if (args.Length != 6)
{
    Console.Error.WriteLine("usage: example <deviceType> <deviceIP> <port> <adapterType> <brightnessType> <adapterIPOverride>");
    return 2;
}

UserModuleClass_TALTARIO_DEVICE_V3_3_1 module = new UserModuleClass_TALTARIO_DEVICE_V3_3_1("TALTARIO_DEVICE", "1", CrestronStringEncoding.eEncodingASCII);
module.OutputChanged += (name, value) => Console.WriteLine(name + "=" + value);
module.LogosSplusInitialize();
string[] parameters = { "DEVICE_TYPE", "IP_ADDRESS", "IP_PORT", "ADAPTER_TYPE", "BRIGHTNESS_TYPE", "ADAPTER_IP_OVERRIDE" };
try
{
    for (int i = 0; i < parameters.Length; i++)
        module.Set(parameters[i], args[i]);
}
catch (ArgumentException e)
{
    Console.Error.WriteLine("error: " + e.Message);
    return 2;
}
module.LogosSimplSharpInitialize();
module.FunctionMain(null);

string line;
while ((line = Console.ReadLine()) != null)
{
    int equals = line.IndexOf('=');
    try
    {
        if (equals < 0)
            module.Pulse(line.Trim());
        else
            module.Set(line.Substring(0, equals).Trim(), line.Substring(equals + 1));
    }
    catch (ArgumentException e)
    {
        Console.WriteLine("error: " + e.Message);
    }
}
return 0;

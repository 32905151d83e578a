// Reads the module's bytes from standard input, hands each to BGLib.Parse, and prints a line for
// every response event raised: the event's name and the argument's fields (byte[] in hex).
var lib = new Bluegiga.BGLib();
foreach (System.Reflection.EventInfo ev in typeof(Bluegiga.BGLib).GetEvents())
{
    ev.AddEventHandler(lib, new Printer(ev.Name).Handler(ev.EventHandlerType!));
}

System.IO.Stream input = System.Console.OpenStandardInput();
byte[] buffer = new byte[256];
int count;
while ((count = input.Read(buffer, 0, buffer.Length)) > 0)
{
    for (int i = 0; i < count; i++)
    {
        lib.Parse(buffer[i]);
    }
}

class Printer(string name)
{
    public System.Delegate Handler(System.Type type)
    {
        return System.Delegate.CreateDelegate(type, this, typeof(Printer).GetMethod(nameof(Print))!);
    }

    public void Print(object sender, System.EventArgs e)
    {
        var line = new System.Text.StringBuilder(name);
        foreach (System.Reflection.FieldInfo field in e.GetType().GetFields())
        {
            object value = field.GetValue(e);
            line.Append(' ').Append(field.Name).Append('=').Append(value is byte[] bytes ? System.Convert.ToHexString(bytes) : value);
        }
        System.Console.WriteLine(line);
    }
}

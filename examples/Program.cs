using System;
using System.Linq;
using System.Reflection;

namespace Examples
{
    /// <summary>
    /// Runs the example named by the first argument: the static Run(string[]) of class
    /// &lt;Name&gt;Example, given the remaining arguments.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            var examples = typeof(Program).Assembly.GetTypes()
                .Where(t => t.Name.EndsWith("Example") && t.GetMethod("Run", BindingFlags.Public | BindingFlags.Static) != null)
                .ToDictionary(t => t.Name.Substring(0, t.Name.Length - "Example".Length), StringComparer.OrdinalIgnoreCase);
            if (args.Length == 0 || !examples.TryGetValue(args[0], out Type example))
            {
                Console.WriteLine("usage: Examples.exe <" + string.Join("|", examples.Keys.OrderBy(k => k)) + "> [arguments]");
                return 1;
            }
            example.GetMethod("Run").Invoke(null, new object[] { args.Skip(1).ToArray() });
            return 0;
        }
    }
}

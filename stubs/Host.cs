// Stand-in for the host program that loads draw-method plug-ins (MainFormWithIterface), not the host
// itself: it loads a plug-in, draws one element from name=value arguments and prints what the CAD holds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Calveren.Plugin;

namespace MainFormWithIterface
{
    public interface IDrawMethod
    {
        ValueTuple<string[], Action<Dictionary<string, string>, Dictionary<string, double>, List<ulong>>> DrawMethod();
    }

    public static class Program
    {
        // Arguments: plug-in path, method name, then name=value inputs.
        public static void Main(string[] args)
        {
            var methods = new Dictionary<string, Action<Dictionary<string, string>, Dictionary<string, double>, List<ulong>>>();
            foreach (var type in Assembly.LoadFrom(args[0]).GetTypes().Where(typeof(IDrawMethod).IsAssignableFrom))
            {
                var (names, action) = ((IDrawMethod)Activator.CreateInstance(type)).DrawMethod();
                foreach (var name in names) methods[name] = action;
            }

            var s = new Dictionary<string, string>();
            var d = new Dictionary<string, double>();
            foreach (var pair in args.Skip(2).Select(arg => arg.Split(new[] { '=' }, 2)))
            {
                if (double.TryParse(pair[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double number)) d[pair[0]] = number;
                else s[pair[0]] = pair[1];
            }
            methods[args[1]](s, d, new List<ulong>());

            foreach (var o in CCreateObject.Objects)
            {
                Console.WriteLine($"object {o.Key}");
                Console.WriteLine("  points: " + string.Join(" ", o.Value.Points));
                Console.WriteLine("  xdata: " + string.Join(", ", o.Value.XData.Select(e => $"{e.Key}={e.Value}")));
                Console.WriteLine("  color: " + string.Join(",", o.Value.Color));
            }
        }
    }
}

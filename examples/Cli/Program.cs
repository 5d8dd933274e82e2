/*
 * Each line goes to ExecuteCommand and only a non-null result is printed; an unknown command name
 * goes to the constructor's callback instead.
 */
using System;
using System.Linq;
using BriraVo.Utility.CLI;

// Runs the lines read from standard input through a CmdLineInterpreter with two commands.
class Program
{
    static void Main()
    {
        CmdLineInterpreter cli = new CmdLineInterpreter(name => Console.WriteLine("unknown command: " + name));
        // Text from # onward is dropped, and a line that starts with # runs nothing.
        cli.Comment = "#";
        cli.InsertCommand("echo", (sender, args, line) => string.Join(" ", args.Select(a => a.Value)), "echo WORD...: prints the words");
        // With no argument, help prints its own tip.
        cli.InsertCommand("help", (sender, args, line) => cli.GetCommandHelp(args.Length > 0 ? args[0].Value : "help"), "help COMMAND: prints the command's tip");
        string line;
        // ReadLine returns null at end of input, which ends the loop.
        while ((line = Console.ReadLine()) != null)
        {
            object result = cli.ExecuteCommand(line);
            if (result != null)
                Console.WriteLine(result);
        }
    }
}

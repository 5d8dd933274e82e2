/*
 * xUnit builds a new instance for each test, so every test starts with only the add command and an
 * empty list of unknown names.
 */
using System.Collections.Generic;
using System.Linq;
using BriraVo.Utility.CLI;
using Xunit;

namespace Library.Tests
{
    // The command-line interpreter.
    public class CmdLineInterpreterTests
    {
        private readonly List<string> unknown = new List<string>();
        private readonly CmdLineInterpreter cli;

        public CmdLineInterpreterTests()
        {
            cli = new CmdLineInterpreter(name => unknown.Add(name)) { Comment = "#" };
            cli.InsertCommand("add", (sender, args, line) => args.Sum(a => int.Parse(a.Value)), "add N...: adds the numbers");
        }

        [Fact]
        public void RunsACommandWithItsArguments()
        {
            // Command names ignore case and repeated spaces are skipped; "# 4" is a comment, so
            // the sum is 1 + 2 + 3 = 6.
            Assert.Equal(6, cli.ExecuteCommand("ADD 1  2 3 # 4"));
            Assert.Equal("add N...: adds the numbers", cli.GetCommandHelp("Add"));
        }

        [Fact]
        public void IgnoresACommentLine()
        {
            Assert.Null(cli.ExecuteCommand("# add 1"));
            Assert.Empty(unknown);
        }

        [Fact]
        public void CallsBackForAnUnknownCommand()
        {
            Assert.Null(cli.ExecuteCommand("sub 1 2"));
            // The unknown name reaches the callback upper-cased.
            Assert.Equal(new[] { "SUB" }, unknown);
        }

        [Fact]
        public void RefusesASecondCommandOfTheSameNameUntilPurged()
        {
            // The duplicate check ignores case, so ADD clashes with add.
            Assert.Throws<CExceptionAlreadydefined>(() => cli.InsertCommand("ADD", (s, a, l) => null, "again"));
            Assert.True(cli.PurgeCommand("add"));
            // Purging the only command leaves the count at zero.
            Assert.Equal(0, cli.numberOfCommands);
        }
    }
}

using System;
using System.Collections.Generic;

namespace BriraVo.Utility.CLI
{
    public class CmdLineInterpreter
    {

        public  delegate void   UnknownCommandCallBack(string name);

        /// <summary>
        /// This dictionary holds all of the defined commands, keyed by their upper case name
        /// </summary>
        private Dictionary<string, Cmd> userCommand = new Dictionary<string,Cmd>();

        /// <summary>
        /// This call back is invoked when the CmdLineInterpreter.ExecuteCommand method
        /// encounters an unknown command
        /// </summary>
        private UnknownCommandCallBack CallBackUnknown;

        /// <summary>
        /// This is the sign in the command line that allows a comment at the end
        /// of a command line
        /// </summary>
        private string comment = "";


        /// <summary>
        /// Return the number of defined commands
        /// </summary>
        public int numberOfCommands { get { return userCommand.Count; }}

        /// <summary>
        /// Returns or sets the comment symbol used by the line interpreter
        /// </summary>
        public string Comment { get { return comment; } set {comment = value;}}

        /// <summary>
        /// Constructor for CmdLineInterpreter
        /// </summary>
        /// <param name="unknownCb">The method to be invoked when an unknown command is encountered</param>
        public CmdLineInterpreter(UnknownCommandCallBack unknownCb)
        {
            CallBackUnknown = unknownCb;
        }

        /// <summary>
        /// Insert a new command into the list of recognisable commands.
        /// A tip about the command and use is also provided
        /// </summary>
        /// <param name="name">Name of the command</param>
        /// <param name="methodToCall">Callback to method to call when the command is invoked</param>
        /// <param name="tip">tip as to what the command does and how to use it</param>
        public void InsertCommand(string name, commandCallback methodToCall, string tip)
        {
            
            // Names are stored upper-cased, so "run" and "RUN" are the same command.
            name = name.ToUpper();

            // A duplicate name throws instead of replacing the command already registered.
            if (userCommand.ContainsKey(name))
                throw new CExceptionAlreadydefined(name);

            userCommand.Add(name, new Cmd(name,methodToCall,tip));

        }

        /// <summary>
        /// Returns a tip about the command and it's operand
        /// if the command is not defined, a null is returned
        /// </summary>
        /// <param name="name">Name of the command to display</param>
        /// <returns>The tip about the command and its parameters</returns>
        public string GetCommandHelp(string name)
        {
            // Upper-cased to match how InsertCommand stores names.
            name = name.ToUpper();
            Cmd item;
            if (userCommand.TryGetValue(name, out item) == true)
                return item.GetTip();
            else
                return null;
        }
         
        /// <summary>
        /// Remove a command from the list of recognisable commands.
        /// </summary>
        /// <param name="name">Name of the command to remove</param>
 
        public bool PurgeCommand(string name)
        {
            name = name.ToUpper();
            // Returns false when no command by that name was registered.
            return userCommand.Remove(name);
        }

        /// <summary>
        /// Removes all commands from the list of recognisable commands
        /// </summary>
        public void PurgeAllCommands()
        {
            userCommand.Clear();
        }

        /// <summary>
        /// Parse and execute the command line string. 
        /// </summary>
        /// <param name="commandString">The command line to be parsed and executed</param>
        /// <returns> Returns a value If the command executed requested one</returns>
        public object ExecuteCommand(string commandString)
        {
            StringTokenizer StrToken = new StringTokenizer(commandString);

            //Get the command
            Token tok = StrToken.Next();
            // Upper-cased to match the keys InsertCommand stores, so lookups ignore case. With an
            // empty comment symbol, an empty first token counts as a comment.
            string commandFound = tok.Value.ToUpper();

            //Ignore the line if it starts with a comment
            if (commandFound.Equals(comment))
            {
                return null;
            }

            //Search the command list for the cmd
            Cmd currentCommand;
            // Only unknown names reach the callback; an empty callback delegate would throw here.
            if (userCommand.TryGetValue(commandFound, out currentCommand) == false)
            {
                //Not found so call the unknown command callback
                CallBackUnknown(commandFound);
                return null;
            }

            //OK now get the parameters and store them as token arrays
            
            List<Token> tokenParameters = new List<Token>();
            // Stops when the tokenizer returns an empty value, so an empty token also ends the
            // parameter list.
            while ((tok = StrToken.Next()).Value.Equals("") == false)
            {
                // A comment token anywhere after the command drops it and everything after it from
                // the parameters.
                if (tok.Value.Equals(comment))
                {
                    //Hit a comment so end the search for parameters
                    break;
                }

                tokenParameters.Add(tok);

            }

            // The full original line goes in as well, so a command can reread text the tokens
            // lost, such as comments.
            return currentCommand.execute(this,tokenParameters.ToArray(),commandString);
            }

        }

    /// <summary>
    /// An exception to be thrown if for some reason a command is being entered a second time
    /// </summary>
    public class CExceptionAlreadydefined :

      ApplicationException
    {
        public CExceptionAlreadydefined(string message) : base(message) { }
        public override string Message
        {
            // Puts a fixed prefix in front of the command name passed to the constructor.
            get { return "Command already defined " + base.Message; }
        }
    }


}

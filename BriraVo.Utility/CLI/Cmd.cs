/*
 * Pairs a command name and help tip with a callback; execute passes the sender, tokens and full
 * command text straight to that callback and returns its result.
 */
using System;

namespace BriraVo.Utility.CLI
{
    class Cmd
    {
        private commandCallback callback;
        private String tip;
        private String name;

        public Cmd(String commandName, commandCallback callbackMethod, String tip)
        {
            this.callback = callbackMethod;
            this.name = commandName;
            // A null tip throws here, since ToCharArray is called on it.
            this.tip = new String(tip.ToCharArray());
        }

        public String GetTip()
        {
            return this.tip;
        }

        public String Name
        {
            get
            {
                return this.name;
            }
        }

        public Object execute(Object sender, Token[] args, String completeCommandString)
        {
            return this.callback(sender, args, completeCommandString);
        }
    }    
}

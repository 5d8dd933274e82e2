namespace BriraVo.Utility.CLI
{
    /// <summary>
    /// The method a command runs: it gets the interpreter, the command's arguments and the whole
    /// command line, and returns the command's result.
    /// </summary>
    public delegate object commandCallback(object sender, Token[] args, string completeCommandString);

    /// <summary>
    /// One word of a command line.
    /// </summary>
    public class Token
    {
        public string Value { get; private set; }

        public Token(string value)
        {
            Value = value;
        }
    }

    /// <summary>
    /// Splits a command line into words separated by blanks; past the last word, Next returns a
    /// token whose Value is "".
    /// </summary>
    public class StringTokenizer
    {
        private readonly string line;
        private int position = 0;

        public StringTokenizer(string line)
        {
            this.line = line ?? "";
        }

        public Token Next()
        {
            while (position < line.Length && char.IsWhiteSpace(line[position]))
                position++;
            int start = position;
            while (position < line.Length && !char.IsWhiteSpace(line[position]))
                position++;
            return new Token(line.Substring(start, position - start));
        }
    }
}
